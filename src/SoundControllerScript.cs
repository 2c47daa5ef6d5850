using UnityEngine;



public class SoundControllerScript : MonoBehaviour {
	
	[HideInInspector]
	public static SoundControllerScript Instance = null;
	
	public float soundEffectsVolume =0.75f;
	public float musicVolume = 0.25f;
	
	// Use this for initialization
	void Start () {
		Instance = this;
		
		soundEffectsVolume = SaveData.GetFloat ("SoundEffectsVolume", 0.75f);
		musicVolume = SaveData.GetFloat ("MusicVolume", 0.25f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
