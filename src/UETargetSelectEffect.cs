using UnityEngine;

/// <summary>
/// The effect played on a newly selected target: shows for its enter time, then may be hidden.
/// </summary>
public class UETargetSelectEffect : MonoBehaviour
{
    // seconds the enter effect plays
    private const float ENTER_TIME = 0.5f;

    private float mEnterLeft;

    public void PlayEnter()
    {
        mEnterLeft = ENTER_TIME;
    }

    public bool IsPlayingEnter()
    {
        return mEnterLeft > 0;
    }

    void Update()
    {
        if (mEnterLeft > 0)
        {
            mEnterLeft -= Time.deltaTime;
        }
    }
}
