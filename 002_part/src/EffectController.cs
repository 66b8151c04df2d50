/*
 * Removes an effect object once nothing in it is still running. Awake builds the model through the
 * linker and keeps its Animation without playing it. Each Update then destroys the object when
 * that animation is idle and no child particle system is playing or still holds live particles.
 */
using UnityEngine;

/// <summary>
/// Effect controller.
/// </summary>
[RequireComponent(typeof(EL_ObjectLinker))]
public class EffectController : MonoBehaviour
{
    private Animation mAnimation;

    void Update()
    {
        bool playing = false;
        if (mAnimation != null)
        {
            if (mAnimation.isPlaying)
            {
                playing = true;
            }
        }
        if (playing == false)
        {
            ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
            foreach (var p in ps)
            {
                // Checking the particle count as well keeps the effect alive while already emitted
                // particles fade out after emission stops.
                if (p.isPlaying || p.particleCount > 0)
                {
                    playing = true;
                    break;
                }
            }
        }

        // With no animation and no particle systems, this destroys the effect on its first Update.
        if (playing == false)
        {
            Destroy(gameObject);
        }
    }

	void Awake()
	{
		Transform obj = GetComponent<EL_ObjectLinker>().Create();
		// get only. do not play.
		mAnimation = obj.GetComponentInChildren<Animation>();
	}

}
