using UnityEngine;
public class TextureScroll : MonoBehaviour
{

	
	public float speed;
	// Reference to GameControllerScript
	public GameControllerScript gameController;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		renderer.material.mainTextureOffset = new Vector2(
            Time.time * speed*gameController.boatController.speed % 1, 
            renderer.material.mainTextureOffset.y
        );
	}
}
