using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's QTE: while the host is in QTE state, each stage of the profession config
/// (CHARACTER_CLASS_CONFIG.qte_stage) shows its buttons on DlgQTE, each after its delay and for its
/// duration. Pressing every button of a stage casts the stage's trigger skill, whose hit on the boss
/// shows under the total; a button left to run out ends the QTE. At the end the result (the stages
/// hit, the damage increase of the last) shows for a while before the dialog closes.
/// </summary>
public class UEHostQTEMan
{
    private class QTEButton
    {
        public DlgQTEBtn btn;
        public CHARACTER_CLASS_CONFIG.QTE_BTN conf;
        public int elapsed;
        public bool hit;
    }

    private CHARACTER_CLASS_CONFIG mConf = null;
    private DlgQTE mDlg = null;
    private List<QTEButton> mButtons = new List<QTEButton>();
    private int mStage = -1;
    private int mStageNum = 0;
    private List<GameObject> mDamageCells = new List<GameObject>();
    private int mTotalDamage = 0;
    private int mHitStages = 0;
    // ms the result still shows; 0 while no result shows
    private int mResultLeft = 0;
    private const int RESULT_SHOW_MILL = 2000;

    // The last skill sent for the QTE; its stop shows the next stage
    public int lastSendQTESkillId { get; set; }

    public void Init(CHARACTER_CLASS_CONFIG conf)
    {
        mConf = conf;
        mStage = -1;
        lastSendQTESkillId = 0;
    }

    /// <summary>
    /// Counts the configured stages that have buttons, once the profession config is known.
    /// </summary>
    public void InitQTEEffectRes()
    {
        mStageNum = 0;
        if (mConf == null)
        {
            return;
        }
        int num = Mathf.Min(mConf.qte_stage_num, mConf.qte_stage.Length);
        for (int i = 0; i < num; i++)
        {
            if (mConf.qte_stage[i] == null || GetButtonNum(mConf.qte_stage[i]) == 0)
            {
                break;
            }
            mStageNum = i + 1;
        }
    }

    private static int GetButtonNum(CHARACTER_CLASS_CONFIG.QTE_STAGE stage)
    {
        int num = 0;
        for (int i = 0; i < stage.btns.Length; i++)
        {
            if (stage.btns[i].show_duration_mill > 0)
            {
                num++;
            }
        }
        return num;
    }

    public void CreateUI()
    {
        mStage = -1;
        ClearButtons();
        ClearDamage();
        mDlg = UEGlobal.GetUIMan().OpenDialog<DlgQTE>();
        // the button the stages copy is a template only
        if (mDlg != null && mDlg._qteBtnObj != null)
        {
            mDlg._qteBtnObj.SetActive(false);
        }
        if (mDlg != null && mDlg._qteResult != null)
        {
            mDlg._qteResult.SetActive(false);
        }
    }

    /// <summary>
    /// The trigger skill of the current stage hit the boss: its damage shows, and the total.
    /// </summary>
    public void ShowDamage(int damage)
    {
        if (mDlg == null || mStage < 0 || mDlg._qteDamageCell == null || mDlg._qteDamageShowOffset == null)
        {
            return;
        }
        mTotalDamage += damage;
        mHitStages = mStage + 1;
        GameObject go = NGUITools.AddChild(mDlg._qteDamageShowOffset.gameObject, mDlg._qteDamageCell.gameObject);
        go.name = "Hit" + mStage;
        go.SetActive(true);
        go.GetComponent<DlgQTEDamageCell>()._damageText.text = damage.ToString();
        mDamageCells.Add(go);
        if (mDlg._totalDamageText != null)
        {
            mDlg._totalDamageText.text = mTotalDamage.ToString();
        }
    }

    /// <summary>
    /// Shows the buttons of the next stage; past the last stage the QTE ends.
    /// </summary>
    public void ShowQTE()
    {
        ClearButtons();
        mStage++;
        if (mConf == null || mDlg == null || mStage >= mStageNum)
        {
            QuitQTE();
            return;
        }

        CHARACTER_CLASS_CONFIG.QTE_STAGE stage = mConf.qte_stage[mStage];
        for (int i = 0; i < stage.btns.Length; i++)
        {
            if (stage.btns[i].show_duration_mill <= 0)
            {
                continue;
            }
            GameObject go = NGUITools.AddChild(mDlg._qteBtnParent, mDlg._qteBtnObj);
            go.name = "Btn" + i;
            go.transform.localPosition = new Vector3(stage.btns[i].posX, stage.btns[i].posY, 0);
            go.SetActive(false);
            QTEButton qb = new QTEButton();
            qb.btn = go.GetComponent<DlgQTEBtn>();
            if (qb.btn == null)
            {
                GameObject.Destroy(go);
                continue;
            }
            qb.btn.Init(mDlg, OnButtonClick);
            qb.conf = stage.btns[i];
            mButtons.Add(qb);
        }
    }

    public void Tick(uint deltime)
    {
        if (mResultLeft > 0)
        {
            mResultLeft -= (int)deltime;
            if (mResultLeft <= 0)
            {
                RealQuit();
            }
            return;
        }
        if (mButtons.Count == 0)
        {
            return;
        }
        for (int i = 0; i < mButtons.Count; i++)
        {
            QTEButton qb = mButtons[i];
            if (qb.hit)
            {
                continue;
            }
            qb.elapsed += (int)deltime;
            int shown = qb.elapsed - qb.conf.show_delay_mill;
            if (shown < 0)
            {
                continue;
            }
            if (shown >= qb.conf.show_duration_mill)
            {
                // Missed
                QuitQTE();
                return;
            }
            if (!qb.btn.gameObject.activeSelf)
            {
                qb.btn.gameObject.SetActive(true);
            }
            qb.btn._timeSprite.fillAmount = 1.0f - (float)shown / qb.conf.show_duration_mill;
        }
    }

    private void OnButtonClick(DlgQTEBtn btn)
    {
        bool allHit = true;
        for (int i = 0; i < mButtons.Count; i++)
        {
            if (mButtons[i].btn == btn && !mButtons[i].hit)
            {
                mButtons[i].hit = true;
                btn.gameObject.SetActive(false);
            }
            allHit = allHit && mButtons[i].hit;
        }
        if (!allHit)
        {
            return;
        }

        int skillId = mConf.qte_stage[mStage].trigger_skill_id;
        ClearButtons();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.skillHandeler != null && host.skillHandeler.CastSkill(skillId))
        {
            lastSendQTESkillId = skillId;
        }
        else
        {
            QuitQTE();
        }
    }

    /// <summary>
    /// Ends the QTE: the host leaves the QTE state and the result shows; the dialog closes once it
    /// has shown (at once when there is none to show).
    /// </summary>
    public void QuitQTE()
    {
        if (mResultLeft > 0)
        {
            return;
        }
        ClearButtons();
        mStage = -1;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            host.InQTEState = false;
        }
        DlgQTEResult result = mDlg != null && mDlg._qteResult != null ? mDlg._qteResult.GetComponent<DlgQTEResult>() : null;
        if (result == null || mConf == null)
        {
            RealQuit();
            return;
        }
        mDlg._qteResult.SetActive(true);
        int percent = mHitStages > 0 ? mConf.qte_stage[mHitStages - 1].valuePerLevel : 0;
        result.SetSpriteName(string.Format(UEGlobal.GetString("QTE_RESULT"), mHitStages, mStageNum), percent, Color.white);
        mResultLeft = RESULT_SHOW_MILL;
    }

    private void RealQuit()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            host.DoRealQuitQTE();
        }
        else
        {
            Close();
        }
    }

    public void Close()
    {
        ClearButtons();
        ClearDamage();
        if (mDlg != null)
        {
            mDlg.Close();
            mDlg = null;
        }
        lastSendQTESkillId = 0;
    }

    private void ClearButtons()
    {
        for (int i = 0; i < mButtons.Count; i++)
        {
            if (mButtons[i].btn != null)
            {
                GameObject.Destroy(mButtons[i].btn.gameObject);
            }
        }
        mButtons.Clear();
    }

    private void ClearDamage()
    {
        for (int i = 0; i < mDamageCells.Count; i++)
        {
            GameObject.Destroy(mDamageCells[i]);
        }
        mDamageCells.Clear();
        mTotalDamage = 0;
        mHitStages = 0;
        mResultLeft = 0;
        if (mDlg != null && mDlg._totalDamageText != null)
        {
            mDlg._totalDamageText.text = "";
        }
    }
}
