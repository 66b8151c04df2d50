/*
 * Drives a surfboard on the wave each frame. Left and right flags steer a heading angle, and the
 * heading and speed either move the board or scroll the wave, while the WaveRider base decides
 * whether the board is riding. While riding, speed grows on headings facing negative z, shrinks on
 * positive z, and the board follows the wave's transform. In the air, gravity acts on the stored
 * velocity until RideWave reports a landing. SetUp must run before UpdateBoard, which uses the
 * splash it creates, and the tuning values stay at zero from Awake until their setters are called.
 */
using UnityEngine;

public class BoardController: WaveRider
{
    public const float ANGLE_MIN = 0.0f;
    public const float ANGLE_MAX = 360.0f;
    public const float USUALLY_DECELERATION = 0.1f;


    private const string SPLASH_RESOURCE_PATH = "Objects/BoardSplash";
    private const string SPLASH_TURN_LEFT_RESOURCE_PATH = "Objects/BoardSplashLeft";
    private const string SPLASH_TURN_LEFT_START_RESOURCE_PATH = "Objects/BoardSplashLeftStart";
    private const string SPLASH_TURN_RIGHT_RESOURCE_PATH = "Objects/BoardSplashRight";
    private const string SPLASH_TURN_RIGHT_START_RESOURCE_PATH = "Objects/BoardSplashRightStart";


    //component
    private Transform mSplash;
    private Transform mSplashTurn;
    private Transform mModel;

    //control
    private float mAcceleration;
    private float mDeceleration;
    private float mSpeedMin;
    private float mSpeedMax;
    private float mSpeed;
    private float mTurnAcceleration;
    private float mTurnDeceleration;
    private float mTurnSpeedMax;
    private float mTurnSpeed;
    private float mAngle;
    private Vector3 mVelocity;
    private bool mIsJump;
    private bool mIsTurnLeft;
    private bool mIsTurnRight;
    private Quaternion mLastRotation;
    private bool mFallRequest;


    private void SetUp(bool iIsJumpable)
    {
        base.SetUp(iIsJumpable);
    }

    /// <summary>
    /// Creates the ride splash as a child of the board; UpdateBoard toggles it every frame without
    /// a null check.
    /// </summary>
    public void SetUp()
    {
        this.SetUp(true);

        //make splash
        Transform nResource = (Transform)Resources.Load(SPLASH_RESOURCE_PATH, typeof(Transform));
        this.mSplash = SceneManager.InstantiateOnScene<Transform>(nResource, this.GetTransform());
    }

    /// <summary>
    /// Destroys the current model object, if any, and clears the reference.
    /// </summary>
    public void UpdateModel()
    {
        if (this.mModel != null)
        {
            GameObject.Destroy(this.mModel.gameObject);
            this.mModel = null;
        }
    }

    /// <summary>
    /// Turning the component off stops Update's per-frame UpdateBoard(false) call; UpdateBoard
    /// still runs when called directly.
    /// </summary>
    public void SetAutoUpdate(bool iIs)
    {
        this.enabled = iIs;
    }

    //splash
    public Transform GetSplash()
    {
        return this.mSplash;
    }



    public Transform GetModel()
    {
        return mModel;
    }

    public void SetAcceleration(float iValue)
    {
        this.mAcceleration = iValue;
    }
    public float GetAcceleration()
    {
        return this.mAcceleration;
    }

    public void SetDeceleration(float iValue)
    {
        this.mDeceleration = iValue;
    }
    public float GetDeceleration()
    {
        return this.mDeceleration;
    }

    public void SetSpeedMin(float iSpeed)
    {
        this.mSpeedMin = iSpeed;
    }
    public float GetSpeedMin()
    {
        return this.mSpeedMin;
    }

    public void SetSpeedMax(float iSpeed)
    {
        this.mSpeedMax = iSpeed;
    }
    public float GetSpeedMax()
    {
        return this.mSpeedMax;
    }

    public void SetSpeed(float iSpeed)
    {
        this.mSpeed = iSpeed;
    }
    public float GetSpeed()
    {
        return this.mSpeed;
    }

    public void SetTurnAcceleration(float iValue)
    {
        this.mTurnAcceleration = iValue;
    }
    public float GetTurnAcceleration()
    {
        return this.mTurnAcceleration;
    }

    public void SetTurnDeceleration(float iValue)
    {
        this.mTurnDeceleration = iValue;
    }
    public float GetTurnDeceleration()
    {
        return this.mTurnDeceleration;
    }

    public void SetTurnSpeedMax(float iSpeed)
    {
        this.mTurnSpeedMax = iSpeed;
    }
    public float GetTurnSpeedMax()
    {
        return this.mTurnSpeedMax;
    }

    public void SetTurnSpeed(float iSpeed)
    {
        this.mTurnSpeed = iSpeed;
    }
    public float GetTurnSpeed()
    {
        return this.mTurnSpeed;
    }

    public void SetAngle(float iAngle)
    {
        this.mAngle = iAngle;
    }
    public float GetAngle()
    {
        return this.mAngle;
    }

    public Vector3 GetVelocity()
    {
        return this.mVelocity;
    }

    public void SetTurnLeft(bool iIs)
    {
        this.mIsTurnLeft = iIs;
    }
    public bool IsTurnLeft()
    {
        return this.mIsTurnLeft;
    }

    public void SetTurnRight(bool iIs)
    {
        this.mIsTurnRight = iIs;
    }
    public bool IsTurnRight()
    {
        return this.mIsTurnRight;
    }

    public void SetFallRequest(bool iIs)
    {
        this.mFallRequest = iIs;
    }
    public bool IsFallRequest()
    {
        return this.mFallRequest;
    }

    public void UpdateBoard(bool iIsScrollWave)
    {
        float nDeltaTime = MainManager.GetDeltaTime();

        Vector3 nPosition;

        Transform nThis = this.GetTransform();
        nPosition = nThis.position;

        //increment the gradient
        if (this.mIsTurnLeft && !this.mIsTurnRight)
        {
            // Steering sets the turn speed straight to plus or minus the maximum, and pressing
            // both directions or neither counts as neutral. A turn splash created for one
            // direction stays until steering returns to neutral, even if the direction flips.
            this.mTurnSpeed = -this.mTurnSpeedMax;

            //splash attachment (coating)
            if (this.mSplashTurn == null)
            {
                Transform nSplashResource = (Transform)Resources.Load(SPLASH_TURN_LEFT_RESOURCE_PATH, typeof(Transform));
                this.mSplashTurn = SceneManager.InstantiateOnScene<Transform>(nSplashResource, this.GetTransform());
            }
        }
        else if (this.mIsTurnRight && !this.mIsTurnLeft)
        {
            this.mTurnSpeed = this.mTurnSpeedMax;

            //splash attachment (coating)
            if (this.mSplashTurn == null)
            {
                Transform nSplashResource = (Transform)Resources.Load(SPLASH_TURN_RIGHT_RESOURCE_PATH, typeof(Transform));
                this.mSplashTurn = SceneManager.InstantiateOnScene<Transform>(nSplashResource, this.GetTransform());
            }
        }
        else
        {
            this.mTurnSpeed = 0.0f;

            if (this.mTurnSpeed == 0.0f && this.mSplashTurn != null)
            {
                GameObject.Destroy(this.mSplashTurn.gameObject);
                this.mSplashTurn = null;
            }
        }

        // The angle wraps once into [0, 360): at 359, with a turn speed of 90 and a delta of 0.05,
        // it reaches 363.5 and becomes 3.5. A single step must therefore stay under 360 degrees.
        this.mAngle += this.mTurnSpeed * nDeltaTime;
        if (this.mAngle < ANGLE_MIN)
        {
            this.mAngle += ANGLE_MAX;
        }
        else if (this.mAngle >= ANGLE_MAX)
        {
            this.mAngle -= ANGLE_MAX;
        }

        Quaternion nToAngle = Quaternion.Euler(0.0f, this.mAngle, 0.0f);

        Vector3 nNormalDirection = (nToAngle * Vector3.forward);
        Vector3 nVelocity = nNormalDirection * (this.mSpeed * nDeltaTime);

        // This is the heading turned by the last wave rotation. It becomes the slide velocity
        // while riding, which carries the wave's tilt into the air when the board leaves the wave.
        Vector3 nLastDirection = this.mLastRotation * nNormalDirection;

        WaveController nWave = MainManager.GetWave();
        if (iIsScrollWave)
        {
            // Riding scrolls by this frame's displacement along x, while in the air it scrolls by
            // the stored velocity's x times the delta. In both cases the board itself does not
            // move along x.
            float nDistance = this.IsRide() ? nVelocity.x : this.mVelocity.x * nDeltaTime;
            if (nWave != null)
            {
                nWave.SetDistance(nWave.GetDistance() + nDistance);
            }
        }
        else
        {
            nPosition.x += nVelocity.x;
            nThis.position = nPosition;
        }

        if (nWave != null)
        {
            nWave.UpdateWaves();
        }



        if (this.IsRide())
        {
            //acceleration (milestone=0,target=-1)
            if (nNormalDirection.z < 0.0f)
            {
                // The heading's z picks the change. An angle of 180 gives z of -1 and full
                // acceleration, an angle of 0 gives z of 1 and full deceleration, and 90 gives z
                // of 0, so only the constant drag of 0.1 per second applies before the clamp to
                // the speed range.
                this.mSpeed += this.mAcceleration * (-nNormalDirection.z) * nDeltaTime;
            }
            //deceleration (milestone=0,target=1)
            else if (nNormalDirection.z > 0.0f)
            {
                this.mSpeed -= this.mDeceleration * (nNormalDirection.z) * nDeltaTime;
            }

            //usually deceleration
            this.mSpeed -= USUALLY_DECELERATION * nDeltaTime;

            //reset velocity
            this.mSpeed = Mathf.Clamp(this.mSpeed, this.mSpeedMin, this.mSpeedMax);
            this.Move(nNormalDirection * (this.mSpeed * nDeltaTime));

            // A pending fall request drops the ride and is consumed here, after the move.
            if (this.mFallRequest)
            {
                this.SetRide(false);
                this.mFallRequest = false;
            }
            //if no ride and next node exist
            else if (!this.IsRide())
            {
                // Move can end the ride. If it does and the board was on a node past index 0, the
                // velocity keeps its x, and its y and z speed is turned straight up: (2, 3, 4)
                // becomes (2, 5, 0).
                WaveNode nRideNode = this.GetRideNode();
                if (!this.mFallRequest && nRideNode != null && nRideNode.GetIndex() > 0)
                {
                    //from on wave vector to zero
                    float nSlideX = this.mVelocity.x;
                    this.mVelocity.x = 0.0f;
                    //get speed(distance)
                    float nSlideSpeed = this.mVelocity.magnitude;
                    //from zero to on wave vector
                    this.mVelocity.x = nSlideX;
                    this.mVelocity.y = nSlideSpeed;
                    this.mVelocity.z = 0.0f;
                }
            }
        }
        else if (this.mVelocity.y <= 0.0f && this.RideWave(0.5f)) //landed
        {
            // Only a falling or level board can land. On landing, its speed is taken from the
            // velocity's length, clamped to the speed range.
            this.mSpeed = Mathf.Clamp(this.mVelocity.magnitude, this.mSpeedMin, this.mSpeedMax);
        }


        if (this.IsRide())
        {
            //update position (follow the wave transform)
            this.UpdateTransform();


            //save
            nPosition = this.GetPosition();

            // The wave rotation is saved only while riding, so in the air the board keeps the tilt
            // of the wave it left.
            this.mLastRotation = this.GetRotation();

            //slide
            this.mVelocity = nLastDirection * this.mSpeed;
        }
        else
        {
            //gravity
            this.mVelocity += Physics.gravity * nDeltaTime;

            // When the wave scrolls, the wave distance carries horizontal motion, so x stays put.
            if (!iIsScrollWave)
            {
                nPosition.x += this.mVelocity.x * nDeltaTime;
            }

            nPosition.y += this.mVelocity.y * nDeltaTime;
            nPosition.z += this.mVelocity.z * nDeltaTime;
        }
        // Height is floored at -0.1, whether riding or airborne.
        if (nPosition.y < -0.1f)
        {
            nPosition.y = -0.1f;
        }

        nThis.position = nPosition;
        // The final rotation is the saved wave rotation with the heading yaw applied inside it.
        nThis.rotation = this.mLastRotation * nToAngle;

        // Splashes show only while riding; the ride splash assumes SetUp has already run.
        this.mSplash.gameObject.SetActive(this.IsRide());
        if (this.mSplashTurn != null)
        {
            this.mSplashTurn.gameObject.SetActive(this.IsRide());
        }
    }

    /// <summary>
    /// Every tuning value starts at zero, so with a zero speed range the clamp holds speed at 0
    /// until the setters are used.
    /// </summary>
    override protected void Awake()
    {
        base.Awake();

        this.mSplash = null;
		this.mSplashTurn = null;
        this.mModel         = null;

        this.mAcceleration = 0.0f;
        this.mDeceleration = 0.0f;
        this.mSpeedMin = 0.0f;
        this.mSpeedMax = 0.0f;
        this.mSpeed = 0.0f;
        this.mTurnAcceleration = 0.0f;
        this.mTurnDeceleration = 0.0f;
        this.mTurnSpeedMax = 0.0f;
        this.mTurnSpeed = 0.0f;
        this.mAngle = 0.0f;
        this.mVelocity = Vector3.zero;
        this.mIsTurnLeft = false;
        this.mIsTurnRight = false;
        this.mLastRotation = Quaternion.identity;
        this.mFallRequest = false;
    }
	
    //update
    private void Update()
    {
		this.UpdateBoard( false );
    }
}
