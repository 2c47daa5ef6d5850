/*
 * Rocks the boat on a sine wave and recycles background segments as the player moves right.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerControllerScript : MonoBehaviour {

	[HideInInspector]
	public float fTimeElapsed = 0;
	public float fBoatRockFrequency = 2;
	public float fBoatRockMagnitude = 1;
	public List<Transform> backgrounds = new List<Transform>();

	// Use this for initialization
	void Start () {

	}
	
	void FixedUpdate () {
	}

	void Update () {
		fTimeElapsed += Time.deltaTime;

		// With frequency 2 and magnitude 1, the tilt swings between -1 and 1 degrees over about
		// 3.14 seconds.
		float fAngle = Mathf.Sin(Time.time * fBoatRockFrequency) * fBoatRockMagnitude;
		transform.rotation = Quaternion.Euler(0, 0, fAngle);
		BuildLevel();
	}

	void LateUpdate () {

	}

	void BuildLevel()
	{

		// Once the player passes the newest segment, the oldest one is moved so its start point
		// meets the newest one's end point, then moved to the end of the list.
		Transform currentBackground = backgrounds[backgrounds.Count-1];
		if(transform.position.x > currentBackground.position.x)
		{
			Transform nextTrans = backgrounds[0];

			nextTrans.position = currentBackground.Find("AttachmentPointEnd").position - nextTrans.Find("AttachmentPointStart").localPosition;
			
			backgrounds.RemoveAt(0);
			backgrounds.Add(nextTrans);
		}
	}
}
