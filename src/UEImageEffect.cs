using UnityEngine;

/// <summary>
/// The camera's screen effects: bloom (with its parameters), the red edge of a badly hurt host,
/// the grey of a dead host (fading in over a time) and the QTE effect.
/// </summary>
public class UEImageEffect : MonoBehaviour
{
    public float bloomIntensity = 1f;
    public float bloomThreshhold = 0.5f;
    public Color bloomThreshholdColor = Color.white;
    public int bloomBlurIterations = 2;
    public float bloomBlurSpread = 2.5f;

    public bool BloomOn { get; private set; }
    public bool BadHurtOn { get; private set; }
    public bool QTEOn { get; private set; }
    public bool DeadOn { get; private set; }
    // 0 to 1, how grey the dead effect has made the screen
    public float DeadAmount { get; private set; }

    // seconds the dead effect fades in when no time is given
    private const float DEAD_FADE_TIME = 1.0f;

    private float mDeadFadeTime;

    public void SetBloom(bool on)
    {
        BloomOn = on;
    }

    public void SetBadHurt(bool on)
    {
        BadHurtOn = on;
    }

    public void SetQTEEffect(bool on)
    {
        QTEOn = on;
    }

    // Greys the screen over fadeTime seconds: 0 at once, below 0 over the default time
    public void SetDeadEffect(bool on, float fadeTime)
    {
        DeadOn = on;
        mDeadFadeTime = fadeTime < 0 ? DEAD_FADE_TIME : fadeTime;
        if (!on)
        {
            DeadAmount = 0f;
        }
        else if (fadeTime == 0)
        {
            DeadAmount = 1f;
        }
    }

    public void ResetAllEffect()
    {
        BadHurtOn = false;
        QTEOn = false;
        SetDeadEffect(false, 0);
    }

    void Update()
    {
        if (DeadOn && DeadAmount < 1f)
        {
            DeadAmount = Mathf.Min(1f, DeadAmount + Time.deltaTime / mDeadFadeTime);
        }
    }
}
