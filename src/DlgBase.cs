using UnityEngine;

// Base of the UI scripts that are set up once through Init
public class DlgBase : MonoBehaviour
{
    protected bool mIsInited = false;

    public virtual void Init()
    {
        mIsInited = true;
    }

    protected virtual void OnEnable()
    {
    }
}
