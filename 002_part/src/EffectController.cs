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
        bool finished = false;
        if (mAnimation != null)
        {
            if (mAnimation.isPlaying)
            {
                finished = true;
            }
        }
        if (finished == false)
        {
            ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
            foreach (var p in ps)
            {
                if (p.isPlaying || p.particleCount > 0)
                {
                    finished = true;
                    break;
                }
            }
        }

        if (finished == false)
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
