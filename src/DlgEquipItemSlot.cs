/*
 * Shows one gem slot. SetGem displays a gem's icon and tints the quality sprite by that gem's
 * quality, or hides the icon and applies a fixed colour when the id is 0.
 */
using UnityEngine;

public class DlgEquipItemSlot : MonoBehaviour
{
    public UISprite GemIcon;
    public UISprite QualitySp;

    public void SetGem(uint tid)
    {
        if (tid == 0)
        {
            if (GemIcon != null)
            {
                GemIcon.gameObject.SetActive(false);
            }
            if (QualitySp != null)
            {
                QualitySp.color = new Color32(123, 144, 151, (byte)255);
            }
            return;
        }
        // If the item cannot be created, the icon and colour keep their previous state.
        UEIvtrItem item = UEIvtrItem.CreateItem(tid, 0, 1);
        if (item != null && GemIcon != null)
        {
            GemIcon.gameObject.SetActive(true);
            UEUITools.SetSpriteName(GemIcon, item.GetIconName(), UEUITools.SpriteSetType.None);
        }
        if (item != null && QualitySp != null)
        {
            QualitySp.color = UEUtility.GetQualityColor32(item.Quality);
        }
    }

    public void Show(bool isShow)
    {
        this.gameObject.SetActive(isShow);
    }
}
