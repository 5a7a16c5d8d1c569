/*
 * Loading screen whose background is picked and loaded ahead of time. Each OnClose calls
 * PreloadLoadTexture, which chooses an image index by per-level weights and loads it into static
 * fields, and the next OnShow displays that texture. OnShow also fills in either a level
 * requirement notice or a random tip for the chosen image, depending on the player's level.
 * DelayClose arms a countdown that Tick runs down to close the screen, and ResetDelayClose disarms
 * it. The data tables are loaded on first use into static fields shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgLoading : DlgPanel
{
    const int TEXTURE_NUM = 5;
    public UITexture LoadingTexture;
    public UILabel Lv;
    public UILabel Name;
    public GameObject LowLvShow;
    public UILabel Tip;

    public Transform EffectRoot;
    public string EffectPath;

    bool mDelayClose;
    float mDelaySecond;

    //静态变量，预加载图片使用
    //需要等待场景加载完成后才关闭黑屏
    //当我需要关闭黑屏的时候不关闭黑屏，当下次要打开的时候再展示预加载图片（如果没变化则什么都不做）
    private static Texture msCurTexture = null;
    private static int msCurTexIndex = -1;

    static string LOADING_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_Loading&Theme";
    static List<UIDataLoading> mUIData;
    static List<UIDataLoadingWeight> mLoadWeight;
    static Dictionary<int, List<string>> mLoadTip;

    public override void OnInit()
    {
        base.OnInit();
        if (EffectRoot != null && !string.IsNullOrEmpty(EffectPath))
        {
            UEGlobal.AddUIEffect(EffectPath, EffectRoot);   
        }
    }


    public override void OnShow()
    {
        base.OnShow();
        DlgJoystick dlgJoystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if(dlgJoystick != null) {
            dlgJoystick.ResetJoystick();
        }
        // If the load has not completed yet, msCurTexture is null and no texture is assigned.
        if (LoadingTexture != null && msCurTexture != null)
        {
            LoadingTexture.mainTexture = msCurTexture;
        }
        //设置属性与TIPS, 随机 还是不随机
        if (mUIData != null && msCurTexIndex >= 0 && msCurTexIndex < mUIData.Count && mUIData[msCurTexIndex] != null && Lv != null && Name != null && Tip != null)
        {
            int playerLv = UEGlobal.GetHostPlayerLevel();
            // A host level of 0 falls back to the selected role's level when the game run has one.
            if(playerLv == 0) {
                UEGameRun gameRun = UEGlobal.GetGameRun();
                if(gameRun != null && gameRun.SelRoleInfo != null) {
                    playerLv = gameRun.SelRoleInfo.level;
                }
            }
            // Below the image's required level, the screen shows that level and the image's name
            // instead of a tip. Otherwise a tip is drawn at random from the tips listed under this
            // image's index.
            if (playerLv < mUIData[msCurTexIndex].level)
            {
                LowLvShow.active = true;
                Tip.active = false;
                Lv.text = mUIData[msCurTexIndex].level.ToString();
                Name.text = mUIData[msCurTexIndex].name;
            }
            else
            {
                LowLvShow.active = false;
                Tip.active = true;
                if (mLoadTip != null && mLoadTip.ContainsKey(msCurTexIndex))
                {
                    int rd = Random.Range(0, mLoadTip[msCurTexIndex].Count);
                    Tip.text = mLoadTip[msCurTexIndex][rd];
                }
            }

        }

    }

    public void DelayClose(float delayTime)
    {
        mDelayClose = true;
        mDelaySecond = delayTime;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mDelayClose)
        {
            // Closes on the first frame the remaining time drops below zero; DelayClose(0) closes
            // on the next Tick.
            mDelaySecond -= Time.deltaTime;
            if (mDelaySecond < 0)
            {
                Close();
            }
        }
    }

    public void ResetDelayClose()
    {
        mDelayClose = false;
    }

    public override void OnClose()
    {
        base.OnClose();
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            // Tells the host player it has entered the world as the loading screen closes.
            hostPlayer.OnEnterWorld();
        }

        //解绑
        if (LoadingTexture != null)
        {
            LoadingTexture.mainTexture = null;
        }
        //预加载切图
        PreloadLoadTexture();
    }

    public static void PreloadLoadTexture()
    {
        if (mUIData == null)
        {
            mUIData = UIDataUtil.GetLstLoading();
        }
        if (mLoadTip == null)
        {
            mLoadTip = UIDataUtil.GetLstLoadingTip();
        }
        int imgIndex = GetImgIndexByWeightRandom();
        bool needLoad = true;
        // The current texture is kept when the same index comes up again; otherwise its asset is
        // released by its old path and cleared before the new load.
        if (msCurTexture != null)
        {
            if (msCurTexIndex == imgIndex)
            {
                needLoad = false;
            } 
            else
            {
                msCurTexture = null;
                UEUITools.ReleaseAsset(LOADING_TEXTURE_PATH + msCurTexIndex, OnTextureLoaded);
            }
        }
        if(needLoad)
        {
            // msCurTexIndex changes at once, while msCurTexture is set only when the load callback
            // fires, so until then the index and the texture can disagree.
            UEGlobal.GetUIAsset(LOADING_TEXTURE_PATH + imgIndex, OnTextureLoaded);
            msCurTexIndex = imgIndex;
        }
    }

    private static void OnTextureLoaded(string str, System.Object obj)
    {
        // A null load result is ignored, leaving msCurTexture as it was.
        if (obj == null)
            return;
        msCurTexture = obj as Texture;
    }

    public static string GetCurTexturePath()
    {
        return LOADING_TEXTURE_PATH + msCurTexIndex;
    }

    public static int GetImgIndexByWeightRandom()
    {
        if (mLoadWeight == null)
        {
            mLoadWeight = UIDataUtil.GetLstLoadingWeight();
        }
        int playerLv = UEGlobal.GetHostPlayerLevel();
        if(playerLv == 0) {
            UEGameRun gameRun = UEGlobal.GetGameRun();
            if(gameRun != null && gameRun.SelRoleInfo != null) {
                playerLv = gameRun.SelRoleInfo.level;
            }
        }
        // The weight table is indexed directly by player level; a level past its end or a null row
        // yields index 0.
        if (playerLv < mLoadWeight.Count && mLoadWeight[playerLv] != null)
        {
            List<int> weight = new List<int>();
            weight.Add(mLoadWeight[playerLv].ImgWeight0);
            weight.Add(mLoadWeight[playerLv].ImgWeight1);
            weight.Add(mLoadWeight[playerLv].ImgWeight2);
            weight.Add(mLoadWeight[playerLv].ImgWeight3);
            weight.Add(mLoadWeight[playerLv].ImgWeight4);
            weight.Add(mLoadWeight[playerLv].ImgWeight5);
            weight.Add(mLoadWeight[playerLv].ImgWeight6);
            weight.Add(mLoadWeight[playerLv].ImgWeight7);
            weight.Add(mLoadWeight[playerLv].ImgWeight8);
            weight.Add(mLoadWeight[playerLv].ImgWeight9);

            int weightTotal = 0;
            for (int i = 0; i < weight.Count; ++i)
            {
                weightTotal += weight[i];
            }

            // Picks a number below the total and returns the slot whose cumulative range holds it.
            // Weights 2, 0, 3 followed by zeros give a total of 5, so 0 and 1 return 0 and 2 to 4
            // return 2. Zero weights have empty ranges and are never picked; if all are zero,
            // nothing matches and the method returns 0.
            int rdIndex = Random.Range(0, weightTotal);
            int curIndex = 0;
            for (int i = 0; i < weight.Count; ++i)
            {
                if (curIndex <= rdIndex && rdIndex < curIndex + weight[i])
                {
                    return i;
                }
                curIndex += weight[i];
            }
        }
        return 0;
    }
}
