using UnityEngine;

/// <summary>
/// Plays a camera animation: a camera node (a transform moved by the animation asset) that the
/// camera follows for the animation's length.
/// </summary>
public class UECamAnimPlay
{
    private Transform mCamNode;
    private uint mLength;
    private uint mTimeCnt;
    private bool mPlaying;
    private bool mLoop;

    // length in ms
    public UECamAnimPlay(Transform camNode, uint length)
    {
        mCamNode = camNode;
        mLength = length;
    }

    public void PlayAnim(bool loop)
    {
        mLoop = loop;
        mTimeCnt = 0;
        mPlaying = mCamNode != null;
    }

    public void StopAnim()
    {
        mPlaying = false;
    }

    public bool IsAnimPlaying()
    {
        return mPlaying;
    }

    public void Tick(uint deltime)
    {
        if (!mPlaying)
        {
            return;
        }
        mTimeCnt += deltime;
        if (mTimeCnt >= mLength && !mLoop)
        {
            mPlaying = false;
        }
    }

    // The node's pose; pos and dir stay as they are without a node
    public void GetCamPosDir(ref Vector3 pos, ref Vector3 dir)
    {
        if (mCamNode == null)
        {
            return;
        }
        pos = mCamNode.position;
        dir = mCamNode.forward;
    }

    public void Release()
    {
        if (mCamNode != null)
        {
            Object.Destroy(mCamNode.gameObject);
            mCamNode = null;
        }
        mPlaying = false;
    }
}
