using UnityEngine;

public class PlaySoundScript : MonoBehaviour {

	public AudioClip audioClip;

	// Use this for initialization
	void Start () {
		audio.volume = SoundControllerScript.Instance.soundEffectsVolume;
		audio.Play();
		Invoker.InvokeDelayed(DestroyObject,2f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void DestroyObject()
	{
		Destroy(gameObject);
	}
}
