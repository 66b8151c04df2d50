/*
 * Attaches an object to a wave line made by the wave controller and tracks where on that line it
 * rides. SetUp must run first to get the wave and create the line. RideWave then snaps the rider
 * onto the nearest line segment within a range. Move or MoveNode advance it along the chain of
 * nodes, going to left neighbours when moving forward and right neighbours when moving back.
 * Between calls the shared state is the current node plus a 0 to 1 lerp rate along the segment to
 * that node's left neighbour. UpdateTransform turns that state into a position and rotation for
 * callers to read.
 */
using UnityEngine;

public class WaveRider : MonoBehaviour
{
    /// <summary>
    /// IsTubeRide reports true once the ride line's animation time exceeds this value.
    /// </summary>
    public const float TUBE_RIDE_SECONDS = 6f;

    private Transform mTransform;
    private WaveController mWave;
    private WaveLine mRideLine;
    private bool mIsJumpable;
    private bool mIsRidable;
    private bool mIsRide;
    /// <summary>
    /// Current node of the ride; the ridden segment runs from it to its left neighbour, which
    /// RideWave and MoveNode always leave non-null.
    /// </summary>
    private WaveNode mRideNode;
    /// <summary>
    /// Fraction along that segment, 0 at mRideNode and 1 at its left neighbour.
    /// </summary>
    private float mLerpRate;
    private Quaternion mRotation;
    private Vector3 mPosition;
    /// <summary>
    /// Whether the rider was on the side of its node's up vector at the last attempt to get on.
    /// </summary>
    private bool mIsUp;

    public void SetUp(bool iIsJumpable)
    {
        mWave = MainManager.GetWave();
        // The line is named after this game object and destroyed with it in OnDestroy; with no
        // wave it stays null and RideWave always fails.
        mRideLine = (mWave != null) ? mWave.CreateLine(name) : null;
        mIsJumpable = iIsJumpable;
        mIsRidable = true;
        mIsRide = false;
        mIsUp = true;
    }

    public bool IsTubeRide()
    {
        return (mRideLine != null) ? mRideLine.GetAnimationTime() > TUBE_RIDE_SECONDS : false;
    }

    public Transform GetTransform()
    {
        return mTransform;
    }

    public WaveController GetWave()
    {
        return mWave;
    }

    public WaveLine GetRideLine()
    {
        return mRideLine;
    }

    public bool IsJumpable()
    {
        return mIsJumpable;
    }

    public void SetRidable(bool iIs)
    {
        mIsRidable = iIs;
    }

    public bool IsRidable()
    {
        return mIsRidable;
    }

    public void SetRide(bool iIs)
    {
        mIsRide = iIs;
    }

    public bool IsRide()
    {
        return mIsRide;
    }

    public WaveNode GetRideNode()
    {
        return mRideNode;
    }

    public float GetLerpRate()
    {
        return mLerpRate;
    }

    public Quaternion GetRotation()
    {
        return mRotation;
    }

    public Vector3 GetPosition()
    {
        return mPosition;
    }

    public bool IsUp()
    {
        return mIsUp;
    }

    public bool RideWave(float iRange)
    {
        // Fails without a line, while riding is disabled, or when already on the wave.
        if (mRideLine == null) return false;
        if (!mIsRidable) return false;
        if (mIsRide) return false;

        Transform aLineTransform = mRideLine.GetTransform();
        Vector3 aPosition = mTransform.position;
        Vector3 aLinePosition = aLineTransform.position;
        // Moves the line to the rider's x and sets its time from the wave at that point before
        // updating it, so the nodes are searched in that state.
        aLinePosition.x = aPosition.x;
        aLineTransform.position = aLinePosition;
        mRideLine.SetTime(mWave.GetLineTime(aLinePosition));
        mRideLine.UpdateLine();
        WaveNode aNode = mRideLine.GetNode(0);
        WaveNode aNext = aNode.GetLeft();
        WaveNode aBestNode = null;
        float aBestDistance = 0f;
        // Walks leftwards from node 0 to find the nearest node by squared distance; only nodes
        // with a left neighbour are compared, so the winner always starts a segment, and a first
        // node without a left neighbour ends in failure.
        while (aNext != null)
        {
            float aDistance = (aNode.GetTransform().position - aPosition).sqrMagnitude;
            if ((aBestNode == null) || (aDistance < aBestDistance))
            {
                aBestNode = aNode;
                aBestDistance = aDistance;
            }
            aNode = aNext;
            aNext = aNode.GetLeft();
        }
        if (aBestNode == null) return false;
        aNode = aBestNode;
        aNext = aNode.GetLeft();
        Vector3 aStart = aNode.GetTransform().position;
        Vector3 aEnd = (aNext != null) ? aNext.GetTransform().position : aStart;
        Vector3 aDirection = aEnd - aStart;
        Vector3 aDistance1 = aPosition - aStart;
        // If the rider lies behind the segment's start, the segment from the right neighbour to
        // the best node is used instead; a best node with no right neighbour fails.
        if ((aNext == null) || (Vector3.Dot(aDirection, aDistance1) < 0f))
        {
            aNext = aNode;
            aNode = aNode.GetRight();
            if (aNode == null) return false;
            aStart = aNode.GetTransform().position;
            aEnd = aNext.GetTransform().position;
            aDirection = aEnd - aStart;
            aDistance1 = aPosition - aStart;
        }
        Vector3 aNormalized = aDirection.normalized;
        // Foot of the perpendicular from the rider onto the segment's line.
        Vector3 aResult = aStart + aNormalized * Vector3.Dot(aNormalized, aDistance1);
        Vector3 aDistance2 = aPosition - aResult;
        float aSqrRange = iRange * iRange;
        // Compared squared to skip a square root; for example, a range of 2 rejects offsets whose
        // squared length exceeds 4.
        if (aDistance2.sqrMagnitude > aSqrRange) return false;
        // Set before the bounds check below, so it changes even when that check rejects the rider.
        mIsUp = (Vector3.Dot(aNode.GetTransform().up, aDistance2) >= 0f);
        aPosition = aResult;
        aDistance1 = aPosition - aStart;
        Vector3 aDistance3 = aPosition - aEnd;
        // When the vectors from the foot point to both ends point the same way, the foot point
        // lies outside the segment.
        if (Vector3.Dot(aDistance1, aDistance3) > 0f) return false;
        float aDistance1Mag = aDistance1.magnitude;
        float aDistance3Mag = aDistance3.magnitude;
        // Succeeded to get on.
        mIsRide = true;
        mRideNode = aNode;
        // For example, 1 unit from the start and 3 from the end gives a rate of 0.25.
        mLerpRate = aDistance1Mag / (aDistance1Mag + aDistance3Mag);
        return true;
    }

    public void Move(Vector3 iVelocity)
    {
        // Needs the line created by SetUp. Repeats RideWave's line alignment, then advances along
        // the line by the velocity's z component.
        Transform aLineTransform = mRideLine.GetTransform();
        Vector3 aPosition = mTransform.position;
        Vector3 aLinePosition = aLineTransform.position;
        aLinePosition.x = aPosition.x;
        aLineTransform.position = aLinePosition;
        mRideLine.SetTime(mWave.GetLineTime(aLinePosition));
        mRideLine.UpdateLine();
        MoveNode(iVelocity.z);
    }

    public void MoveNode(float iSpeed)
    {
        if (!mIsRide) return;
        if (mRideNode == null) return;
        WaveNode aNext = mRideNode.GetLeft();
        float aLength = (aNext.GetTransform().position - mRideNode.GetTransform().position).magnitude;
        // Distance along the current segment plus the step; for example, length 2 at rate 0.5 plus
        // speed 1.5 gives 2.5.
        float aResult = (aLength * mLerpRate) + iSpeed;
        // Carries overflow into segments further left, so 2.5 on a length 2 segment leaves 0.5 on
        // the next. At the last node it clamps to the end, and a jumpable rider stops riding
        // there.
        while (aResult >= aLength)
        {
            WaveNode aLeft = aNext.GetLeft();
            if (aLeft == null)
            {
                aResult = aLength;
                mIsRide = !mIsJumpable;
                break;
            }
            mRideNode = aNext;
            aNext = aLeft;
            aResult -= aLength;
            aLength = (aNext.GetTransform().position - mRideNode.GetTransform().position).magnitude;
        }
        // Negative results borrow from segments to the right in the same way, clamping at the
        // first node.
        while (aResult < 0f)
        {
            WaveNode aRight = mRideNode.GetRight();
            if (aRight == null)
            {
                aResult = 0f;
                mIsRide = !mIsJumpable;
                break;
            }
            aNext = mRideNode;
            mRideNode = aRight;
            aLength = (aNext.GetTransform().position - mRideNode.GetTransform().position).magnitude;
            aResult += aLength;
        }
        // With the example above and a next segment of length 4, the rate becomes 0.125.
        mLerpRate = aResult / aLength;
    }

    public void UpdateTransform()
    {
        if (mRideNode == null) return;
        WaveNode aNext = mRideNode.GetLeft();
        if (aNext == null) return;
        Transform aNodeTransform = mRideNode.GetTransform();
        Transform aNextTransform = aNext.GetTransform();
        // Blends the current node and its left neighbour by the lerp rate; the results are only
        // stored, and the transform itself is not moved.
        mRotation = Quaternion.Lerp(aNodeTransform.rotation, aNextTransform.rotation, mLerpRate);
        mPosition = Vector3.Lerp(aNodeTransform.position, aNextTransform.position, mLerpRate);
    }

    protected virtual void Awake()
    {
        mTransform = transform;
        mWave = null;
        mRideLine = null;
        mIsJumpable = false;
        mIsRidable = false;
        mIsRide = false;
        mRideNode = null;
        mLerpRate = 0f;
        mRotation = Quaternion.identity;
        mPosition = Vector3.zero;
        mIsUp = false;
    }

    private void OnDestroy()
    {
        // The line was created for this rider in SetUp, so its game object is destroyed along with
        // the rider.
        if (mRideLine != null)
        {
            GameObject.Destroy(mRideLine.gameObject);
            mRideLine = null;
        }
    }
}
