using UnityEngine;

/// <summary>
/// Flowers: the notice of flowers the host received (who sent how many) and the full-screen
/// flower effect, larger the more flowers; it closes when the effect ends.
/// </summary>
public class DlgFlowerReceive : DlgPanel
{
    public GameObject TipNode;
    public UILabel TipLabel;
    public GameObject[] EffectLevels;       // small to large
    public int[] EffectThresholds;          // flowers needed for each level
    public float _showTime = 4.0f;

    private float mLeftTime = 0;

    public void SetData(int flowers, string senderName)
    {
        if (TipLabel != null)
        {
            TipLabel.text = string.Format(UEGlobal.GetString("SEND_FLOWER_RECEIVE_SUCCESS"), senderName, flowers);
        }
    }

    public void ShowTip(bool show)
    {
        if (TipNode != null)
        {
            TipNode.SetActive(show);
        }
    }

    // The largest effect whose threshold the flowers reach.
    public void PlayEffect(int flowers)
    {
        int level = -1;
        for (int i = 0; EffectThresholds != null && i < EffectThresholds.Length; i++)
        {
            if (flowers >= EffectThresholds[i])
            {
                level = i;
            }
        }
        for (int i = 0; EffectLevels != null && i < EffectLevels.Length; i++)
        {
            if (EffectLevels[i] != null)
            {
                EffectLevels[i].SetActive(i == level);
            }
        }
        mLeftTime = _showTime;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mLeftTime > 0)
        {
            mLeftTime -= Time.deltaTime;
            if (mLeftTime <= 0)
            {
                Close();
            }
        }
    }
}
