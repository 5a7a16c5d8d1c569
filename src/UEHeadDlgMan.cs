using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The plate over an object's head: a label for each part (name, id, league name, title, state)
/// and the buff cell, each shown or hidden on its own. It hangs on the model's NAME bone.
/// </summary>
public class UEHeadDlgMan : MonoBehaviour
{
    public enum HeadDlgType
    {
        Name = 0,
        ID,
        LeagueName,
        PlayerTitle,
        State,
        Buff,
        Count,
    }

    private Dictionary<HeadDlgType, GameObject> mParts = new Dictionary<HeadDlgType, GameObject>();

    // The part's object, made on first use; the name part carries UEHeadDlgName, the buff part
    // DlgBuffCell, the others a label
    private GameObject GetPart(HeadDlgType type)
    {
        GameObject part;
        if (!mParts.TryGetValue(type, out part))
        {
            part = NGUITools.AddChild(gameObject);
            part.name = type.ToString();
            if (type == HeadDlgType.Buff)
            {
                part.AddComponent<DlgBuffCell>();
            }
            else
            {
                part.AddComponent<UILabel>();
                if (type == HeadDlgType.Name)
                {
                    part.AddComponent<UEHeadDlgName>();
                }
            }
            part.SetActive(false);
            mParts.Add(type, part);
        }
        return part;
    }

    // Hangs the plate on the bone
    public void Attach(Transform bone)
    {
        transform.parent = bone;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    public void SetText(HeadDlgType type, string text)
    {
        UILabel label = GetPart(type).GetComponent<UILabel>();
        if (label != null)
        {
            label.text = text;
        }
    }

    public void SetColor(HeadDlgType type, Color32 color)
    {
        UILabel label = GetPart(type).GetComponent<UILabel>();
        if (label != null)
        {
            label.color = color;
        }
    }

    public void SetShow(HeadDlgType type, bool show)
    {
        GetPart(type).SetActive(show);
    }

    // Shows the title's text (string TITLE_<id>); false for no title
    public bool SetTitleID(HeadDlgType type, uint titleId, long cid)
    {
        if (titleId == 0)
        {
            return false;
        }
        SetText(type, UEGlobal.GetString("TITLE_" + titleId));
        return true;
    }

    public DlgBuffCell GetBuffCell()
    {
        return GetPart(HeadDlgType.Buff).GetComponent<DlgBuffCell>();
    }

    // The part's own behaviour (UEHeadDlgName for the name)
    public MonoBehaviour Get3DTextInstance(HeadDlgType type)
    {
        GameObject part = GetPart(type);
        if (type == HeadDlgType.Name)
        {
            return part.GetComponent<UEHeadDlgName>();
        }
        return part.GetComponent<UILabel>();
    }

    // Back to a bare plate for the next object
    public void Clear()
    {
        foreach (GameObject part in mParts.Values)
        {
            part.SetActive(false);
        }
        UEHeadDlgName name = GetPart(HeadDlgType.Name).GetComponent<UEHeadDlgName>();
        name.ClearHeadSp();
        transform.parent = null;
        gameObject.SetActive(false);
    }
}
