/*
 * Each frame, destroys its game object once the ParticleSystem on it has stopped playing; without
 * a ParticleSystem the object stays.
 */
using UnityEngine;

public class DestroyParticleOnFinish : MonoBehaviour
{
    private ParticleSystem _particle;

    void Start()
    {
        _particle = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (_particle && !_particle.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
