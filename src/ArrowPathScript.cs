/*
 * Draws a predicted flight path by placing each child dot at successive points of a step-by-step
 * projectile calculation, starting from the root body's velocity plus the pending launch force,
 * and hides every dot when that force is zero.
 */
using UnityEngine;

public class ArrowPathScript : MonoBehaviour
{
	public float fArrowMass;
	public Vector2 vForce = new Vector2(0,0);
	
	// Use this for initialization
	void Start()
	{
	}
	
	void FixedUpdate()
	{
		transform.up = new Vector3(0, 1, 0);
		if (vForce.magnitude == 0)
		{
			ShowDots(false);
		}
		else
		{
			// Dots are spaced 3.4 physics steps apart: at a 0.02 s fixed step each dot is 0.068 s
			// further along, and gravity is added to the speed before each move.
			float fNextTime = Time.fixedDeltaTime * 3.4f;
			
			float fCurrentXSpeed, fCurrentYSpeed, fCurrentX = 0, fCurrentY = 0;
			
			fCurrentXSpeed = -this.transform.root.rigidbody2D.velocity.x;
			fCurrentYSpeed = this.transform.root.rigidbody2D.velocity.y;
			
			fCurrentXSpeed += (vForce.x / fArrowMass) * Time.fixedDeltaTime;
			fCurrentYSpeed += (vForce.y / fArrowMass) * Time.fixedDeltaTime;
			
			foreach (Transform child in transform) 
			{
				fCurrentYSpeed += Physics2D.gravity.y * fNextTime;	
				fCurrentX += fCurrentXSpeed * fNextTime;
				fCurrentY += fCurrentYSpeed * fNextTime;
				
				child.localPosition = new Vector2(fCurrentX, fCurrentY);
				child.gameObject.SetActive(true);
			}
		}
	}
	
	void ShowDots(bool bShown)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(bShown);
		}
	}
}
