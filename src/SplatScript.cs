using UnityEngine;

public class SplatScript : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale > 0)
		{
			transform.localScale *= 1.025f;
		}
	}
}
