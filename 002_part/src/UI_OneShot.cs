/*
 * Destroys its own object, checked each frame, once the Animation found in Awake has stopped and
 * no child particle system is playing or still has live particles.
 */
using UnityEngine;

public class UI_OneShot : MonoBehaviour
{
	private Animation	mAnimation;



	void Update()
	{
		bool	is_working	= false;
		if( (mAnimation!=null) && mAnimation.isPlaying ) is_working = true;

		if( !is_working )
		{
			ParticleSystem[]	particles	= GetComponentsInChildren<ParticleSystem>();
			foreach( var particle in particles )
			{
				if( particle.isPlaying || particle.particleCount > 0 )
				{
					is_working = true;
					break;
				}
			}
		}
		if( is_working ) return;

		Destroy( gameObject );
	}
	void Awake()
	{
		mAnimation	= GetComponent<Animation>();
	}

}
