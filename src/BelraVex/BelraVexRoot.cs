/*
 * Creates the engine-layer managers as static singletons, drives them once per frame and tears
 * them down. Init must run before Tick. Tick and Release do nothing until Init has run, and
 * Release returns the class to that state so Init can build everything again. At start-up the
 * device memory size picks the resource loading level.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 引擎层的根: 创建资源管理、场景、相机、声音和特效, 每帧由主框架调用Tick驱动
    /// </summary>
    public class BelraVexRoot
    {
        // 内存(MB)对应的加载等级: 2G以上最快, 1G以上普通, 其余慢速
        public const int FASTEST_MEMORY_SIZE = 2048;
        public const int COMMONLY_MEMORY_SIZE = 1024;

        private static BelraVexRoot sRoot = null;

        public static BelraVexRoot Root
        {
            get { return sRoot; }
        }

        public static UEResourceMan ResMgr { get; private set; }

        // 资源管理的实现, 与ResMgr是同一个
        public static UEResourceMan ResMgrImp
        {
            get { return ResMgr; }
        }

        public static UEScene Scene { get; private set; }
        public static UECamera UECamera { get; private set; }
        public static UESoundMan SoundMan { get; private set; }
        public static UEEffectMan EffectMan { get; private set; }
        public static UEAttackActionMan UEAttackActionMan { get; private set; }
        public static UERealTime RealTime { get; private set; }

        // 编辑器下才有的功能(动作编辑等); 游戏中为false
        public static bool IsEditor { get; set; }

        // 资源从下载的包读取; 工程不带包时从Resources读取
        public static bool LoadFromBundle
        {
            get { return sLoadFromBundle; }
            set { sLoadFromBundle = value; }
        }

        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
        }

        /// <summary>
        /// 启动引擎层; 重复调用不再创建
        /// </summary>
        public static bool Init()
        {
            // sRoot serves as the initialised flag. It is set before InitResourceMan runs, so if
            // that call fails, a later Init returns true without retrying.
            if (sRoot != null)
            {
                return true;
            }
            sRoot = new BelraVexRoot();
            RealTime = new UERealTime();
            ResMgr = new UEResourceMan();
            // The resource manager is started and given its loading level before the other
            // managers are created and before InitResourceMan runs.
            ResMgr.Start();
            ResMgr.SetLoadingLevel(GetLoadingLevelByMemory(SystemInfo.systemMemorySize));
            UECamera = new UECamera();
            SoundMan = new UESoundMan();
            EffectMan = new UEEffectMan();
            UEAttackActionMan = new UEAttackActionMan();
            Scene = new UEScene();
            if (!ResMgr.InitResourceMan())
            {
                UELogMan.LogError("BelraVexRoot init resource man error!", LoggerFile.LF_DEFAULT);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 每帧: 时间、资源加载、场景中的Entity、特效、攻击动作和声音
        /// </summary>
        public static void Tick()
        {
            if (sRoot == null)
            {
                return;
            }
            // The order is fixed each frame: time, resource loading, scene, effects, attack
            // actions, sound, and the camera last.
            RealTime.Tick();
            ResMgr.Update();
            Scene.Update();
            EffectMan.Update();
            UEAttackActionMan.Update();
            SoundMan.Update();
            UECamera.Tick();
        }

        public static void Release()
        {
            if (sRoot == null)
            {
                return;
            }
            // RealTime is not released or cleared here. sRoot is nulled last, after which Tick no
            // longer runs.
            Scene.Release();
            UEAttackActionMan.Release();
            EffectMan.Release();
            SoundMan.Release();
            UECamera.Release();
            ResMgr.Release();
            Scene = null;
            UEAttackActionMan = null;
            EffectMan = null;
            SoundMan = null;
            UECamera = null;
            ResMgr = null;
            sRoot = null;
        }

        public static RESOURCE_LOADING_LEVEL GetLoadingLevelByMemory(int memorysize)
        {
            // Thresholds are in MB, as SystemInfo.systemMemorySize reports them. For example, 3072
            // gives FASTEST, 1536 gives COMMONLY and 512 gives SLOW; HARD and LOW are never
            // returned here.
            if (memorysize >= FASTEST_MEMORY_SIZE)
            {
                return RESOURCE_LOADING_LEVEL.FASTEST;
            }
            if (memorysize >= COMMONLY_MEMORY_SIZE)
            {
                return RESOURCE_LOADING_LEVEL.COMMONLY;
            }
            return RESOURCE_LOADING_LEVEL.SLOW;
        }

        /// <summary>
        /// 设置改变后清理内存: 清掉缓存的特效, 再回收
        /// </summary>
        public void CleaningUpMemory()
        {
            // Each manager is checked for null because this can run after Release has cleared
            // them.
            if (EffectMan != null)
            {
                EffectMan.ClearPool();
            }
            if (ResMgr != null)
            {
                ResMgr.GCCollect();
            }
        }

        /// <summary>
        /// Defaults to false, so assets come from Resources unless LoadFromBundle is set.
        /// </summary>
        private static bool sLoadFromBundle = false;
    }
}
