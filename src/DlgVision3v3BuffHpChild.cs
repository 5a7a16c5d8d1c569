using UnityEngine;

//A dialog which display the host HP
public class DlgVision3v3BuffHpChild : DlgChild
{
    //The label display the hp
    public UILabel _hp;
    //The host HP
    public DlgHPProgress _hpBar;
    //The waring icon display when Hp low
    public GameObject _warning = null;

    //The display hp
    private int mHp = -1;
    //The low HP percentage
    public float _warningHp = 0.2f;

    protected override void Tick()
    {
        base.Tick();

        //Update hp
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }
        // Skips the bar update when MaxHP is 0, which would divide by zero.
        if (host.MaxHP != 0)
        {
            _hpBar.SetValue(host.CurHP, host.MaxHP, 1);
        }
        // -1 forces the first write of the label.
        if (mHp == -1 || mHp != host.CurHP)
        {
            mHp = host.CurHP;
            if (_hp != null)
            {
                _hp.text = mHp.ToString();
            }
        }

        //Show waring
        if (_hpBar.GetValue() < _warningHp)
        {
            _warning.SetActive(true);
        }
        else
        {
            _warning.SetActive(false);
        }
    }
}
