/*
 * Each frame reads the coin particles. Any particle that has sunk below the water plane spawns a
 * coin splash and is ended by setting its lifetime to zero, and then the particles are written
 * back.
 */
using UnityEngine;

public class CoinsSplash : MonoBehaviour {

    public ParticleSystem ps;
    public Transform waterTransform;
    
    void Start()
    {
        waterTransform = GameControllerScript.Instance.waterPlane;
    }
    
	// Update is called once per frame
    void Update() 
    {
        // The buffer holds 256 entries, so only the first 256 live particles are checked each
        // frame.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[256];
        int count = ps.GetParticles(particles);

        for(int i = 0; i < count; i++)
        {
            //if particle is below the water line,
            // spawn a splash and end the particle
            if (waterTransform.InverseTransformPoint(particles[i].position).y < 0)
            {
                Vector3 pos = particles[i].position;
                Object.Instantiate(Resources.Load("Prefabs/CoinSplashPrefab"), pos, Quaternion.identity);
                particles[i].lifetime = 0f;
            }
        }
        ps.SetParticles(particles, count);
	}
}
