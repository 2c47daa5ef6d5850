using UnityEngine;
public class SplashScript : MonoBehaviour
{

    public AudioClip jumpSplash;
    public AudioClip landSplash;
	
	public GameControllerScript gameController;
	// Use this for initialization
	void Start ()
	{
		gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
		
		audio.volume = 0.6f * SoundControllerScript.Instance.soundEffectsVolume;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	// This is called from animation event
	void KillSplash()
	{
		GameObject.Destroy( this.gameObject );
	}
	void PlayJumpSplash()
	{
        audio.pitch = Random.Range(0.8f, 1.3f);
        audio.PlayOneShot(jumpSplash);
	}
    void PlayLandSplash()
    {
        audio.pitch = Random.Range(0.8f, 1.3f);
        audio.PlayOneShot(landSplash);
    }
}
