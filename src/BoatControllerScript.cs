/*
 * Spawns the boat saved under SelectedBoat (default 0) by activating that entry of boats and
 * copying its speed and fish-jump bonus here. Each frame it then sets the engine volume from the
 * sound-effects level.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatControllerScript : MonoBehaviour {
    public int fishJumpPercentIncrease;
    public SoundControllerScript soundController;

    public float speed = 2.0f;
    public List<Boats> boats = new List<Boats>();

    void Start()
    {
        int selectedBoatIndex = SaveData.GetInt("SelectedBoat", 0);
        boats[selectedBoatIndex].gameObject.SetActive(true);
        speed = boats[selectedBoatIndex].speed;
        fishJumpPercentIncrease =  boats[selectedBoatIndex].fishJumpIncreasePercent; 
        
    }

	void Update () 
    {
		// Engine noise
        if (Time.timeScale != 0 && !GameControllerScript.Instance.levelEnd)
        {
            // A fifth of the effects volume while play runs. While the game is paused and the
            // level has not ended, the volume is left unchanged.
            GetComponent<AudioSource>().volume = (0.2f * SoundControllerScript.Instance.soundEffectsVolume);
        }
        else if (GameControllerScript.Instance.levelEnd)
        {
            GetComponent<AudioSource>().volume = 0f;
        }
	}

	void FixedUpdate()
	{
	}
}
