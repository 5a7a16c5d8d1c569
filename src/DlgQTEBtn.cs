/*
 * A QTE button that reports clicks to its owner through the callback given to Init. Init records
 * the time sprite's base width, and SetScale resizes the sprite from that width; Init must run
 * first.
 */
using UnityEngine;

public class DlgQTEBtn : DlgChild
{
    public DlgButton _btn;
    public UISprite _timeSprite;
    public Transform _effectNode;

    /// <summary>
    /// Base width captured once in Init, so repeated SetScale calls do not compound. For example, a
    /// width of 80 at scale 0.5 gives 40x40.
    /// </summary>
    private int _dimensionSize;

    private DelegateWithOneQTEBtn _callBack = null;

    public void Init(DlgPanel parentPane, DelegateWithOneQTEBtn callBack)
    {
        this.Init(parentPane);
        this._callBack = callBack;
        this._dimensionSize = _timeSprite.width;
        _btn.SetOnClickCallback(OnClickCallBack);
    }

    public void SetScale(float scale)
    {
        int dimensionSize = (int)(_dimensionSize * scale);
        _timeSprite.SetDimensions(dimensionSize, dimensionSize);
    }

    private void OnClickCallBack()
    {
        if (_callBack != null)
        {
            _callBack(this);
        }
    }
}
