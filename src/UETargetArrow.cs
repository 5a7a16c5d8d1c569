using UnityEngine;

/// <summary>
/// The arrow over the host's target (or over the host when a select finds nothing). It shows on
/// enter and on select-none, hides on exit and none, and grows while the host attacks the target.
/// </summary>
public class UETargetArrow : MonoBehaviour
{
    private enum ARROW_STATE
    {
        NONE = 0,
        ENTER,
        SELECT_NONE,
        EXIT,
    }

    // scale of the arrow while the host attacks its target
    private const float ATTACK_SCALE = 1.2f;

    private ARROW_STATE mState = ARROW_STATE.NONE;
    private long mCurTargetID;
    private bool mHostAttacking;

    public long GetCurTargetID()
    {
        return mCurTargetID;
    }

    public void SetCurTargetID(long id)
    {
        mCurTargetID = id;
    }

    public void PlayEnter()
    {
        mState = ARROW_STATE.ENTER;
        gameObject.SetActive(true);
    }

    public void PlayExit()
    {
        mState = ARROW_STATE.EXIT;
        gameObject.SetActive(false);
    }

    public void PlayNone()
    {
        mState = ARROW_STATE.NONE;
        mCurTargetID = 0;
        gameObject.SetActive(false);
    }

    // The host selected and found nothing: the arrow shows over the host
    public void PlaySelectNone()
    {
        mState = ARROW_STATE.SELECT_NONE;
        mCurTargetID = 0;
        gameObject.SetActive(true);
    }

    public bool IsPlaySelectNone()
    {
        return mState == ARROW_STATE.SELECT_NONE;
    }

    public void SetHostAttackingFlag(bool attacking)
    {
        if (mHostAttacking != attacking)
        {
            mHostAttacking = attacking;
            transform.localScale = (attacking ? ATTACK_SCALE : 1f) * Vector3.one;
        }
    }
}
