using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Draws a list of points as a line, to show paths and shapes while debugging.
    /// </summary>
    public class UEDebugRender
    {
        private List<Vector3> mPosList = new List<Vector3>();
        private LineRenderer mLineRender = null;

        public List<Vector3> PosList
        {
            get { return mPosList; }
        }

        // whether a debug flag is set in a flag mask
        public static bool IsDebug(int flags, DEBUG_FLAG flag)
        {
            return (flags & (int)flag) != 0;
        }

        public void CreateLineRender()
        {
            if (mLineRender != null)
            {
                return;
            }
            GameObject go = UEGameObjectUtil.NewGameObject("DebugRender");
            mLineRender = go.AddComponent<LineRenderer>();
            mLineRender.SetWidth(0.1f, 0.1f);
            mLineRender.SetColors(Color.red, Color.red);
        }

        // sets point index, the list grows to it
        public void SetPoint(int index, Vector3 pos)
        {
            while (mPosList.Count <= index)
            {
                mPosList.Add(Vector3.zero);
            }
            mPosList[index] = pos;
        }

        public void Update()
        {
            if (mLineRender == null)
            {
                return;
            }
            mLineRender.SetVertexCount(mPosList.Count);
            for (int i = 0; i < mPosList.Count; i++)
            {
                mLineRender.SetPosition(i, mPosList[i]);
            }
        }
    }
}
