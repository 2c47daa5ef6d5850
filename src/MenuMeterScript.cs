/*
 * A meter bar: shows fTargetRatio (0 to 1) as the x scale of its own object.
 */
using UnityEngine;

public class MenuMeterScript : MonoBehaviour
{
	public float fTargetRatio = 1f;

	void Update()
	{
		Vector3 vScale = transform.localScale;
		vScale.x = Mathf.Clamp(fTargetRatio, 0f, 1f);
		transform.localScale = vScale;
	}
}
