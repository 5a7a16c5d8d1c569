/*
 * Static wrappers over Unity's GameObject and Object calls, adding null checks for Destroy and
 * SetLayer.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Creates and destroys the engine's objects.
    /// </summary>
    public class UEGameObjectUtil
    {
        public static GameObject NewGameObject(string name = "GameObject")
        {
            return new GameObject(name);
        }

        public static Object Instantiate(Object original)
        {
            return Object.Instantiate(original);
        }

        // immediate destroys at once, else at the end of the frame
        public static void Destroy(Object obj, bool immediate = false)
        {
            // Unity's == treats an already destroyed object as null, so a second Destroy call
            // returns here.
            if (obj == null)
            {
                return;
            }
            if (immediate)
            {
                Object.DestroyImmediate(obj);
            }
            else
            {
                Object.Destroy(obj);
            }
        }

        public static void SetLayer(GameObject go, int layer, bool withChildren)
        {
            if (go == null)
            {
                return;
            }
            go.layer = layer;
            // Recurses depth first, so every descendant gets the layer, not just direct children;
            // with withChildren false only the root changes.
            if (withChildren)
            {
                Transform trans = go.transform;
                for (int i = 0; i < trans.childCount; i++)
                {
                    SetLayer(trans.GetChild(i).gameObject, layer, true);
                }
            }
        }
    }
}
