using System;
using System.IO;
using System.Text;
using UnityEngine;
using BelraVex;

// Helpers for the UI: sprites, tween groups, UI assets, colours and text, screen shots
public class UEUITools
{
    public enum SpriteSetType
    {
        None,       // only the sprite name
        Snap,       // the sprite name, then the widget takes the sprite's size
    }

    #region sprites
    public static void SetSpriteName(UISprite sprite, string spriteName)
    {
        SetSpriteName(sprite, spriteName, SpriteSetType.Snap);
    }

    public static void SetSpriteName(UISprite sprite, string spriteName, SpriteSetType type)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = spriteName;
        if (type == SpriteSetType.Snap)
        {
            SnapSprite(sprite);
        }
    }

    // Gives the sprite widget the size of its sprite in the atlas.
    public static void SnapSprite(UISprite sprite)
    {
        if (sprite == null || sprite.atlas == null)
        {
            return;
        }
        UISpriteData data = sprite.atlas.GetSprite(sprite.spriteName);
        if (data != null && data.width > 0 && data.height > 0)
        {
            sprite.SetDimensions(data.width, data.height);
        }
    }

    // Gives the texture widget the size of its texture.
    public static void SnapTexure(UITexture texture)
    {
        if (texture == null || texture.mainTexture == null)
        {
            return;
        }
        if (texture.mainTexture.width > 0 && texture.mainTexture.height > 0)
        {
            texture.SetDimensions(texture.mainTexture.width, texture.mainTexture.height);
        }
    }

    /// <summary>
    /// Plays the sprite as an animation: its frames are the atlas sprites named like it with a
    /// frame number in place of its trailing number, one every deltaTime seconds.
    /// </summary>
    public static void MakeDynamicSprite(UISprite sprite, float deltaTime)
    {
        if (sprite == null)
        {
            return;
        }
        SpriteAnimation anim = UEMonoTools.GetOrAddComponent<SpriteAnimation>(sprite.gameObject);
        anim.Init(sprite, deltaTime);
    }

    class SpriteAnimation : MonoBehaviour
    {
        UISprite mSprite;
        string mPrefix;
        int mFrame;
        float mDelta;
        float mNextTime;

        public void Init(UISprite sprite, float deltaTime)
        {
            mSprite = sprite;
            mDelta = deltaTime;
            string name = sprite.spriteName ?? string.Empty;
            int end = name.Length;
            while (end > 0 && char.IsDigit(name[end - 1]))
            {
                end--;
            }
            mPrefix = name.Substring(0, end);
            mFrame = end < name.Length ? int.Parse(name.Substring(end)) : 0;
            mNextTime = Time.realtimeSinceStartup + mDelta;
        }

        void Update()
        {
            if (mSprite == null || mSprite.atlas == null || Time.realtimeSinceStartup < mNextTime)
            {
                return;
            }
            mNextTime = Time.realtimeSinceStartup + mDelta;
            string next = mPrefix + (mFrame + 1);
            if (mSprite.atlas.GetSprite(next) != null)
            {
                mFrame++;
            }
            else
            {
                // Back to the first frame.
                mFrame = mSprite.atlas.GetSprite(mPrefix + "0") != null ? 0 : 1;
                next = mPrefix + mFrame;
            }
            mSprite.spriteName = next;
        }
    }

    public static void SetGameObjectGray(GameObject go, bool isGray)
    {
        if (go == null)
        {
            return;
        }
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].SetGray(isGray);
        }
    }
    #endregion

    #region tweens
    /// <summary>
    /// Plays the tweens of group tweenGroup on the target and all under it from their beginning,
    /// forward or back; includeInactive also takes those on hidden objects (put at their end at
    /// once). When they have all finished, the callback method of
    /// the target MonoBehaviour runs (at once when the group has none). True when there was a
    /// tween of the group to play.
    /// </summary>
    public static bool PlayTween(Component target, int tweenGroup, bool forward = true, bool includeInactive = true)
    {
        return target != null && PlayTween(target.gameObject, tweenGroup, forward, null, includeInactive, target as MonoBehaviour);
    }

    public static bool PlayTween(Component target, int tweenGroup, bool forward, string callback, bool includeInactive = true)
    {
        return target != null && PlayTween(target.gameObject, tweenGroup, forward, callback, includeInactive, target as MonoBehaviour);
    }

    public static bool PlayTween(GameObject target, int tweenGroup, bool forward = true, bool includeInactive = true)
    {
        return PlayTween(target, tweenGroup, forward, null, includeInactive, null);
    }

    public static bool PlayTween(GameObject target, int tweenGroup, bool forward, string callback, bool includeInactive = true)
    {
        return PlayTween(target, tweenGroup, forward, callback, includeInactive, null);
    }

    static bool PlayTween(GameObject target, int tweenGroup, bool forward, string callback, bool includeInactive, MonoBehaviour receiver)
    {
        if (target == null)
        {
            return false;
        }
        if (!HasTween(target, tweenGroup))
        {
            // Nothing to play: the callback runs at once.
            if (!string.IsNullOrEmpty(callback))
            {
                if (receiver != null)
                {
                    new EventDelegate(receiver, callback).Execute();
                }
                else
                {
                    target.SendMessage(callback);
                }
            }
            return false;
        }
        UIPlayTween play = GetPlayTween(target, tweenGroup);
        play.onFinished.Clear();
        if (!string.IsNullOrEmpty(callback))
        {
            if (receiver != null)
            {
                play.onFinished.Add(new EventDelegate(receiver, callback));
            }
            else
            {
                play.onFinished.Add(new EventDelegate(delegate() { target.SendMessage(callback); }));
            }
        }
        play.Play(forward, includeInactive);
        return true;
    }

    /// <summary>
    /// Puts the tweens of the group at the start of a play forward (toBeginning) or at its end,
    /// and stops them.
    /// </summary>
    public static void ResetTween(Component target, int tweenGroup, bool toBeginning = true, bool includeInactive = true)
    {
        if (target != null)
        {
            ResetTween(target.gameObject, tweenGroup, toBeginning, includeInactive);
        }
    }

    public static void ResetTween(GameObject target, int tweenGroup, bool toBeginning = true, bool includeInactive = true)
    {
        if (target == null || !HasTween(target, tweenGroup))
        {
            return;
        }
        GetPlayTween(target, tweenGroup).ResetTween(toBeginning, includeInactive);
    }

    // Stops the tweens of the group where they are.
    public static void StopTween(GameObject target, int tweenGroup)
    {
        if (target == null || !HasTween(target, tweenGroup))
        {
            return;
        }
        GetPlayTween(target, tweenGroup).StopAll();
    }

    static bool HasTween(GameObject target, int tweenGroup)
    {
        UITweener[] tweens = target.GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenGroup == tweenGroup)
            {
                return true;
            }
        }
        return false;
    }

    // The target's player of the group, added the first time.
    static UIPlayTween GetPlayTween(GameObject target, int tweenGroup)
    {
        UIPlayTween[] plays = target.GetComponents<UIPlayTween>();
        for (int i = 0; i < plays.Length; i++)
        {
            if (plays[i].tweenGroup == tweenGroup && plays[i].tweenTarget == target)
            {
                return plays[i];
            }
        }
        UIPlayTween play = target.AddComponent<UIPlayTween>();
        play.tweenTarget = target;
        play.tweenGroup = tweenGroup;
        play.includeChildren = true;
        play.resetOnPlay = true;
        return play;
    }

    /// <summary>
    /// Moves obj from start to end along the cubic bezier through control points c1 and c2, in
    /// duration seconds after delay.
    /// </summary>
    public static void MoveOnRandomBezier(GameObject obj, Vector3 start, Vector3 end, Vector3 c1, Vector3 c2, float duration, float delay, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        if (obj == null)
        {
            return;
        }
        BezierMove move = UEMonoTools.GetOrAddComponent<BezierMove>(obj);
        move.Init(start, end, c1, c2, duration, delay);
    }

    class BezierMove : MonoBehaviour
    {
        Vector3 mStart, mEnd, mC1, mC2;
        float mDuration;
        float mBeginTime;

        public void Init(Vector3 start, Vector3 end, Vector3 c1, Vector3 c2, float duration, float delay)
        {
            mStart = start;
            mEnd = end;
            mC1 = c1;
            mC2 = c2;
            mDuration = duration;
            mBeginTime = Time.time + delay;
            enabled = true;
            transform.position = start;
        }

        void Update()
        {
            if (Time.time < mBeginTime)
            {
                return;
            }
            float t = mDuration > 0f ? Mathf.Clamp01((Time.time - mBeginTime) / mDuration) : 1f;
            float u = 1f - t;
            transform.position = mStart * (u * u * u) + mC1 * (3f * u * u * t) + mC2 * (3f * u * t * t) + mEnd * (t * t * t);
            if (t >= 1f)
            {
                enabled = false;
            }
        }
    }
    #endregion

    #region assets
    // Loads a UI asset through the resource manager; callback gets (path, asset).
    public static bool GetAsset(string path, Action<string, object> callback)
    {
        if (BelraVexRoot.ResMgr == null)
        {
            return false;
        }
        return BelraVexRoot.ResMgr.GetAsset(path, callback);
    }

    /// <summary>
    /// Gives back a UI asset got with GetAsset: while the load is still waiting only the callback
    /// is taken off, otherwise the asset is released.
    /// </summary>
    public static void ReleaseAsset(string path, Action<string, object> callback, bool removeInDic = false)
    {
        if (BelraVexRoot.ResMgr == null || string.IsNullOrEmpty(path))
        {
            return;
        }
        if (callback == null || !BelraVexRoot.ResMgr.ReleaseAssetCallback(path, callback))
        {
            BelraVexRoot.ResMgr.ReleaseAsset(path, removeInDic);
        }
    }
    #endregion

    #region text
    // "RRGGBB" or "RRGGBBAA", with or without a leading '#'; white when it can't be read.
    public static Color32 CovertStringToColor(string str)
    {
        Color32 color = new Color32(255, 255, 255, 255);
        if (string.IsNullOrEmpty(str))
        {
            return color;
        }
        str = str.Trim().TrimStart('#');
        try
        {
            if (str.Length >= 6)
            {
                color.r = Convert.ToByte(str.Substring(0, 2), 16);
                color.g = Convert.ToByte(str.Substring(2, 2), 16);
                color.b = Convert.ToByte(str.Substring(4, 2), 16);
            }
            if (str.Length >= 8)
            {
                color.a = Convert.ToByte(str.Substring(6, 2), 16);
            }
        }
        catch (FormatException)
        {
            return new Color32(255, 255, 255, 255);
        }
        return color;
    }

    public static string RemoveNewLine(string str)
    {
        if (str == null)
        {
            return null;
        }
        return str.Replace("\r", string.Empty).Replace("\n", string.Empty);
    }

    /// <summary>
    /// Takes the label markup out of the text: colours ([rrggbb], [rrggbbaa], [-]) and the style
    /// tags [b] [i] [u] [s] [sub] [sup] [c] and their closing forms, and [url=...] [/url].
    /// </summary>
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] == '[')
            {
                int close = text.IndexOf(']', i + 1);
                if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1)))
                {
                    i = close + 1;
                    continue;
                }
            }
            sb.Append(text[i]);
            i++;
        }
        return sb.ToString();
    }

    static bool IsSymbol(string tag)
    {
        string t = tag.ToLower();
        if (t == "-" || t == "b" || t == "i" || t == "u" || t == "s" || t == "c" || t == "sub" || t == "sup"
            || t == "/b" || t == "/i" || t == "/u" || t == "/s" || t == "/c" || t == "/sub" || t == "/sup" || t == "/url"
            || t.StartsWith("url="))
        {
            return true;
        }
        if (t.Length != 6 && t.Length != 8)
        {
            return false;
        }
        for (int i = 0; i < t.Length; i++)
        {
            if (!Uri.IsHexDigit(t[i]))
            {
                return false;
            }
        }
        return true;
    }

    // The text of key for this platform (key_IOS, key_ANDROID) when there is one, else of key.
    public static string GetTextByPlatfrom(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }
        string platformKey = key + (Application.platform == RuntimePlatform.IPhonePlayer ? "_IOS" : "_ANDROID");
        string text = UEGlobal.GetString(platformKey);
        if (text != platformKey)
        {
            return text;
        }
        return UEGlobal.GetString(key);
    }
    #endregion

    // The object's path from its root, names joined by '/'.
    public static string GetHierarchy(GameObject go)
    {
        if (go == null)
        {
            return string.Empty;
        }
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    // The screen's diagonal in inches; 0 when the density is unknown.
    public static float GetScreenSize()
    {
        if (Screen.dpi <= 0f)
        {
            return 0f;
        }
        return Mathf.Sqrt((float)Screen.width * Screen.width + (float)Screen.height * Screen.height) / Screen.dpi;
    }

    #region screen shot
    static string GetScreenShotName(UEConfig.ScreenShotType type)
    {
        return "ScreenShot_" + type.ToString() + ".png";
    }

    // Saves a screen shot of the given kind to the persistent folder.
    public static void CaptureScreenByWay(UEConfig.ScreenShotType type)
    {
        Application.CaptureScreenshot(GetScreenShotName(type));
    }

    // The file of the last screen shot of that kind; false when there is none.
    public static bool GetScreenShotPathByWay(UEConfig.ScreenShotType type, out string path)
    {
        path = Path.Combine(Application.persistentDataPath, GetScreenShotName(type));
        return File.Exists(path);
    }
    #endregion
}
