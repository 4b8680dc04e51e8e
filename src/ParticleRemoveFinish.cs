/*
 * Destroys its object once the particle duration plus start lifetime have passed.
 */
using UnityEngine;

public class ParticleRemoveFinish : MonoBehaviour {

    void Start()
    {
        var particle = GetComponent<ParticleSystem>();
        Destroy(gameObject, particle.duration + particle.startLifetime);
    }
}
