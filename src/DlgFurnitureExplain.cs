using UnityEngine;

/// <summary>
/// Explains the grades of furniture seals; no behaviour beyond the base panel.
/// </summary>
public class DlgFurnitureExplain : DlgPanel
{

}
