using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// Keeps every registered dialog class with its stage, loads a dialog from its prefab
/// (Interface&Dialog&ClassName) under the UI root the first time it is opened, and shows,
/// hides and closes it. Lives on the UI root; when the client leaves the login or the game, the
/// dialogs of that stage are closed. Also keeps the UI effects and passes on UI gestures.
/// </summary>
public class UIManager : MonoBehaviour
{
    public enum UIGestureType
    {
        JoystickMove,
        CameraRotaion,
    }

    public delegate void DelegateUIGesture(UIGestureType type, GameObject go);
    public event DelegateUIGesture UIGesture;

    public const string DIALOG_PATH = "Interface&Dialog&{0}";
    public const string UI_ROOT_NAME = "UIRoot";
    // The main HUD: DlgMain, the dialogs the game opens with it and the exp bar it keeps open.
    static readonly string[] MAIN_HUD = { "DlgMain", "DlgTargetMain", "DlgJoystick", "DlgExpProgress" };

    private static Dictionary<string, Type> msDialogTypes = new Dictionary<string, Type>();
    private static Dictionary<string, UIStage.UIStageType> msDialogStages = new Dictionary<string, UIStage.UIStageType>();
    private static UIManager msInstance = null;

    private Dictionary<string, DlgPanel> mDialogs = new Dictionary<string, DlgPanel>();
    private List<DlgPanel> mInstances = new List<DlgPanel>();       // separate copies (OpenDialog with newInstance)
    private List<UIEffect> mEffects = new List<UIEffect>();
    private UIStage.UIStageType mCurStage = UIStage.UIStageType.Login;

    public static UIManager Instance
    {
        get
        {
            if (msInstance == null)
            {
                GameObject root = new GameObject(UI_ROOT_NAME);
                DontDestroyOnLoad(root);
                root.AddComponent<DlgRoot>();
                msInstance = root.AddComponent<UIManager>();
            }
            return msInstance;
        }
    }

    public static void Register<T>(UIStage.UIStageType stage) where T : DlgPanel
    {
        string name = typeof(T).Name;
        UIStage.UIStageType registered;
        if (msDialogStages.TryGetValue(name, out registered))
        {
            if (registered != stage)
            {
                UELogMan.LogError("UIManager.Register: " + name + " is registered under two stages", LoggerFile.LF_DEFAULT);
            }
            return;
        }
        msDialogTypes[name] = typeof(T);
        msDialogStages[name] = stage;
    }

    void Awake()
    {
        msInstance = this;
    }

    void Update()
    {
        UEMainFrame frame = UEMainFrame.Get();
        if (frame == null)
        {
            return;
        }
        UIStage.UIStageType stage = mCurStage;
        if (frame.ClientState == UEMainFrame.CLIENT_STATE.GAMELOGIN)
        {
            stage = UIStage.UIStageType.Login;
        }
        else if (frame.ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME)
        {
            stage = UIStage.UIStageType.Game;
        }
        if (stage != mCurStage)
        {
            UIStage.UIStageType left = mCurStage;
            mCurStage = stage;
            CloseStage(left);
        }
    }

    #region dialogs
    public T GetDialog<T>() where T : DlgChild
    {
        string name = typeof(T).Name;
        if (msDialogTypes.ContainsKey(name))
        {
            return GetDialog(name) as T;
        }
        // Not a dialog of its own: a part of one of the loaded dialogs.
        foreach (DlgPanel dlg in mDialogs.Values)
        {
            if (dlg != null)
            {
                T part = dlg.GetComponentInChildren<T>(true);
                if (part != null)
                {
                    return part;
                }
            }
        }
        return null;
    }

    public DlgPanel GetDialog(string name)
    {
        DlgPanel dlg;
        if (name != null && mDialogs.TryGetValue(name, out dlg) && dlg != null)
        {
            return dlg;
        }
        return null;
    }

    public T OpenDialog<T>() where T : DlgPanel
    {
        return OpenDialog(typeof(T).Name, false) as T;
    }

    public T OpenDialog<T>(bool newInstance) where T : DlgPanel
    {
        return OpenDialog(typeof(T).Name, newInstance) as T;
    }

    /// <summary>
    /// Shows the dialog, loading it first when it isn't loaded; with newInstance a separate copy
    /// is loaded each time, which the caller owns.
    /// </summary>
    public DlgPanel OpenDialog(string name, bool newInstance)
    {
        DlgPanel dlg = newInstance ? null : GetDialog(name);
        if (dlg == null)
        {
            dlg = LoadDialog(name);
            if (dlg == null)
            {
                return null;
            }
            if (newInstance)
            {
                mInstances.Add(dlg);
            }
            else
            {
                mDialogs[name] = dlg;
            }
            dlg.InitPanel();
        }
        dlg.Show();
        return dlg;
    }

    public void CloseDialog<T>() where T : DlgPanel
    {
        CloseDialog(typeof(T).Name, false);
    }

    // hideOnly keeps the dialog loaded (Hide) instead of closing it.
    public void CloseDialog(string name, bool hideOnly)
    {
        DlgPanel dlg = GetDialog(name);
        if (dlg == null)
        {
            return;
        }
        if (hideOnly)
        {
            dlg.Hide();
        }
        else
        {
            dlg.Close();
        }
    }

    public void HideDialog<T>() where T : DlgPanel
    {
        HideDialog(typeof(T).Name);
    }

    public void HideDialog(string name)
    {
        DlgPanel dlg = GetDialog(name);
        if (dlg != null)
        {
            dlg.Hide();
        }
    }

    // Closes every loaded dialog of the current stage but the main HUD, so the client lands on
    // the main view.
    public void CloseAll()
    {
        CloseStage(mCurStage, MAIN_HUD);
    }

    public void CloseStage(UIStage.UIStageType stage)
    {
        CloseStage(stage, new string[0]);
    }

    void CloseStage(UIStage.UIStageType stage, string[] kept)
    {
        List<DlgPanel> dialogs = new List<DlgPanel>(mDialogs.Values);
        dialogs.AddRange(mInstances);
        for (int i = 0; i < dialogs.Count; i++)
        {
            UIStage.UIStageType dlgStage;
            if (dialogs[i] != null && msDialogStages.TryGetValue(dialogs[i].GetType().Name, out dlgStage) && dlgStage == stage
                && Array.IndexOf(kept, dialogs[i].GetType().Name) < 0)
            {
                dialogs[i].Close();
            }
        }
    }

    // Called by DlgPanel.Close.
    internal void RemoveDialog(DlgPanel dlg)
    {
        string name = dlg.GetType().Name;
        DlgPanel loaded;
        if (mDialogs.TryGetValue(name, out loaded) && loaded == dlg)
        {
            mDialogs.Remove(name);
        }
        else
        {
            mInstances.Remove(dlg);
        }
    }

    DlgPanel LoadDialog(string name)
    {
        Type type;
        if (name == null || !msDialogTypes.TryGetValue(name, out type))
        {
            UELogMan.LogError("UIManager: dialog not registered: " + name, LoggerFile.LF_DEFAULT);
            return null;
        }
        string path = string.Format(DIALOG_PATH, name).Replace('&', '/');
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            UELogMan.LogError("UIManager: no prefab for " + path, LoggerFile.LF_DEFAULT);
            return null;
        }
        GameObject go = Instantiate(prefab) as GameObject;
        go.name = name;
        DlgPanel dlg = go.GetComponent(type) as DlgPanel;
        if (dlg == null)
        {
            UELogMan.LogError("UIManager: prefab " + path + " holds no " + name, LoggerFile.LF_DEFAULT);
            Destroy(go);
            return null;
        }
        dlg.ResetLayer();
        return dlg;
    }
    #endregion

    #region effects
    // Loads a UI effect under parent; callback gets it once it is there.
    public UIEffect AddEffect(string path, Transform parent, DelegateAddEffect callback = null, object param = null)
    {
        mEffects.RemoveAll(delegate(UIEffect e) { return e.IsDestroyed(); });
        UIEffect effect = new UIEffect(path, parent, callback, param);
        mEffects.Add(effect);
        return effect;
    }

    // Destroys every effect loaded from path.
    public void ReleaseEffect(string path)
    {
        for (int i = mEffects.Count - 1; i >= 0; i--)
        {
            if (mEffects[i].Path == path)
            {
                mEffects[i].Destory();
                mEffects.RemoveAt(i);
            }
        }
    }
    #endregion

    public void SendGestureEvent(UIGestureType type, GameObject go)
    {
        if (UIGesture != null)
        {
            UIGesture(type, go);
        }
    }

    void OnDestroy()
    {
        if (msInstance == this)
        {
            msInstance = null;
        }
    }
}
