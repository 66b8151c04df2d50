/*
 * Moves a wave-riding obstacle that is placed at a fixed course distance. Its x is recomputed each
 * frame as that distance minus the wave's distance, so it scrolls toward the player as the wave
 * advances. Until it is hit, Update keeps it riding the wave line. A trigger from a
 * PlayerController reports the hit and hands the obstacle to physics, giving it a bounce and a
 * spin. It is destroyed once x drops below DESTROY_DISTANCE or y drops below -3.
 */
using UnityEngine;

public class ObstructController : WaveRider
{
	/*==============================================================================================*/
	/* Define Field																					*/
	/*==============================================================================================*/
	private WaveController mWaveController;
	/// <summary>
	/// Course distance of the obstacle; the x of its screen position is this minus the wave's
	/// distance.
	/// </summary>
	private float mDistance;
	/// <summary>
	/// Set on the first player hit. It blocks further hits and stops wave-following, so physics
	/// moves the obstacle from then on.
	/// </summary>
	private bool mIsHit;

	/// <summary>
	/// X below this is behind the visible area, and the obstacle is destroyed there.
	/// </summary>
	public float DESTROY_DISTANCE = -30.0f;
	/// <summary>
	/// Passed to the player's OnHitObstruct on a hit.
	/// </summary>
	public float DOWN_SPEED = 3.0f;



	/*==============================================================================================*/
	/* Define Event																					*/
	/*==============================================================================================*/

	/*----------------------------------------------------------------------------------------------*/
	/* Set up																						*/
	/*----------------------------------------------------------------------------------------------*/
	private void SetUp(bool iJumpable)
	{
		base.SetUp(iJumpable);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Set up																						*/
	/*----------------------------------------------------------------------------------------------*/
	public void SetUp(float iDistance)
	{
		// Passes false to the base set-up before the wave and node are read.
		base.SetUp(false);

		mWaveController = MainManager.GetWave();
		mDistance = iDistance;
		WaveLine myLine = GetRideLine();
		WaveNode[] myNode = myLine.GetNodes();
		// The integer Random.Range excludes its maximum, so the index runs from 2 to Length-2; 10
		// nodes give 2 to 8.
		WaveNode myWaveNode = myNode[Random.Range(2, myNode.Length - 1)];
		Transform myTransform = GetTransform();

		/* Set position */
		Vector3 myPosition = myWaveNode.GetTransform().position;
		// With distance 50 and wave distance 20, the obstacle starts at x = 30.
		myPosition.x = mDistance - mWaveController.GetDistance();
		myTransform.position = myPosition;

		/* Calculate */
		Move(Vector3.zero);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Called when initialized																		*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void Awake()
	{
		base.Awake();
		mWaveController = null;
		mDistance = 0.0f;
		mIsHit = false;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Called when collided																			*/
	/*----------------------------------------------------------------------------------------------*/
	private void OnTriggerEnter(Collider iCollider)
	{
		if(mIsHit == true) return;

		Rigidbody myRigidbody = iCollider.attachedRigidbody;
		// Only colliders on a rigidbody that carries a PlayerController count as hits.
		if(myRigidbody == null) return;
		PlayerController myPlayer = myRigidbody.GetComponent<PlayerController>();
		if(myPlayer == null) return;

		myPlayer.OnHitObstruct(DOWN_SPEED);

		/* Bound direction */
		Vector3 myReflection = myRigidbody.position;
		// Points from the player to the obstacle, flattened to the ground plane. A player at the
		// origin and an obstacle at (2,1,0) give (1,0,0), so the velocity becomes (10,3,0).
		Vector3 myBoundVelocity = GetTransform().position - myReflection;
		myBoundVelocity.y = 0.0f;
		myBoundVelocity.Normalize();

		/* Hit bound */
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Rigidbody>().velocity = myBoundVelocity * 10.0f + Vector3.up * 3.0f;
		GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-360.0f, 360.0f), Random.Range(-360.0f, 360.0f), Random.Range(-360.0f, 360.0f));

		/* Hit effect */
		Transform myEffect = (Transform)Resources.Load("Objects/ObstructHit", typeof(Transform));
		SceneManager.InstantiateOnScene<Transform>(myEffect, transform);
		myEffect = null;

		mIsHit = true;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Called every frame																			*/
	/*----------------------------------------------------------------------------------------------*/
	private void Update()
	{
		Transform myTransform = GetTransform();
		Vector3 myPosition = myTransform.position;

		/* Follow wave until hit */
		if(mWaveController != null && mIsHit == false)
		{
			/* Ride on wave */
			if(IsRide() == false) RideWave(100.0f);

			/* Move */
			Move(Vector3.zero);
			UpdateTransform();

			/* Set position */
			myPosition = GetPosition();
			// Overrides the x from riding, so horizontal placement follows course distance rather
			// than the wave line.
			myPosition.x = mDistance - mWaveController.GetDistance();
			myTransform.position = myPosition;

			/* Set rotation */
			myTransform.rotation = GetRotation();
		}

		/* Destroy when hide backside */
		if(myPosition.x < DESTROY_DISTANCE)
		{
			// These checks also run after a hit, using the position physics gives it, so a
			// knocked-away obstacle is removed once it falls below -3.
			Destroy(gameObject);
			return;
		}

		/* Destroy when lost */
		if(myPosition.y < -3.0f)
		{
			Destroy(gameObject);
			return;
		}
	}
}
