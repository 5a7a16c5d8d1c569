using UnityEngine;

/// <summary>
/// The root of a particle effect shown in the UI: its renderers are drawn in the render queue of
/// the panel they are under (RENDER_QUEUE_BASE + panel depth + queueOffset), so they show over
/// the panel's widgets.
/// </summary>
public class UIEffectNode : MonoBehaviour
{
    public const int RENDER_QUEUE_BASE = 3000;

    public int queueOffset = 1;

    public void ResetRenderQueue(bool includeInactive)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        int queue = RENDER_QUEUE_BASE + (panel != null ? panel.depth : 0) + queueOffset;
        Renderer[] renderers = GetComponentsInChildren<Renderer>(includeInactive);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                if (materials[j] != null)
                {
                    materials[j].renderQueue = queue;
                }
            }
        }
    }
}
