using UEngine;
using UnityEngine;

/// <summary>
/// Dialog that is indicate waiting
/// </summary>
public class DlgWaiting : DlgPanel
{
}
