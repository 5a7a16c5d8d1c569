/*
 * Holds the widgets of one quenching material slot: icons, count label, buy and plus/minus
 * buttons, and selection effect. Its only behaviour is revealing the operation-button node.
 */
using UnityEngine;

public class DlgWingQuenchingMaterialCell : MonoBehaviour
{

  public UISprite QuenchingMaterial_Icon;
  public UISprite QuenchingTweenMaterial_Icon;
  public GameObject QuenchingMaterialOperationBtns_Node;
  public DlgButton FastBuyMaterial_Btn;
  public DlgButton IncreaseMaterial_Btn;
  public DlgButton ReduceMaterial_Btn;
  public GameObject SelectedEffect_Node;
  public UILabel QuenchingMaterialNum_Label;



  public void ShowOperationBtns(bool isShow)
  {
    if (QuenchingMaterialOperationBtns_Node == null)
    {
      return;
    }
    // Only a true argument changes the node; false leaves its current visibility untouched.
    if (isShow && QuenchingMaterialOperationBtns_Node != null)
    {
      QuenchingMaterialOperationBtns_Node.gameObject.SetActive(true);
    }
  }
}
