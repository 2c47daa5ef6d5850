/*
 * Makes a score popup fall with growing speed and removes it once its speed passes 15. At the
 * default 9.81 that happens after about 1.5 seconds and roughly 11.5 units of drop.
 */
using UnityEngine;

public class FishScoreScript : MonoBehaviour {

    public TextMesh ScoreText;
	
    float velocity;
    public float fAcceleration = 9.81f;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        
        velocity += fAcceleration * Time.deltaTime;

        Vector3 newPosition = transform.position;
        newPosition.y -= velocity * Time.deltaTime;
        transform.position = newPosition;

        if(velocity > 15)
        {
            Destroy(gameObject);
        }
	}
}
