// Stand-in for the iTween animation plugin: MoveTo, and the ease types the client names.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves an object to a world position over time seconds of game time, at an even pace.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    Vector3 mFrom;
    Vector3 mTo;
    float mTime;
    float mElapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        if (target == null)
        {
            return;
        }
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        tween.mFrom = target.transform.position;
        tween.mTo = position;
        tween.mTime = time;
        tween.mElapsed = 0f;
        tween.enabled = true;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        transform.position = Vector3.Lerp(mFrom, mTo, t);
        if (t >= 1f)
        {
            enabled = false;
        }
    }
}
