/*
 * Keeps a particle system animating at real speed while timeScale is below 0.5, by stepping it
 * manually with wall-clock time.
 */
using UnityEngine;

public class RealTimeParticle : MonoBehaviour
{

    private ParticleSystem _particle;
    private float _deltaTime;
    private float _timeAtLastFrame;

    void Awake()
    {
        _particle = GetComponent<ParticleSystem>();
        // Seeded in Awake, so the first delta is the time elapsed since then.
        _timeAtLastFrame = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        if (_particle != null)
        {
            // The delta is taken every frame, even at normal speed, so the first slowed frame does
            // not jump.
            _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
            _timeAtLastFrame = Time.realtimeSinceStartup;
            if (Mathf.Abs(Time.timeScale) < 0.5f)
            {
                // Advances without children and without restarting, and Play then keeps the system
                // in the playing state.
                _particle.Simulate(_deltaTime, false, false);
                _particle.Play();
            }
        }
    }
}
