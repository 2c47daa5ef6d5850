using UnityEngine;

public class LevelEndScript : MonoBehaviour {

	private GameObject gameController;
	private GameControllerScript gameControllerScript;

	// Use this for initialization
	void Start () {
		gameController = GameObject.Find("GameController");
		gameControllerScript = gameController.GetComponent<GameControllerScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		gameControllerScript.levelEnd = true;
	}
}
