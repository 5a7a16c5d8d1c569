/*
 * Holds scene references for the QTE panel: button parent and template, result, damage cell,
 * offset, total damage label and start tween group.
 */
using UnityEngine;

public class DlgQTE : DlgPanel
{
    public const float _offset = 300f;

    public GameObject _qteBtnParent;
    public GameObject _qteBtnObj;

    public GameObject _qteResult;

    public DlgQTEDamageCell _qteDamageCell;

    public Transform _qteDamageShowOffset;

    public UILabel _totalDamageText;

    public int _btnStartTweenGroup;
}
