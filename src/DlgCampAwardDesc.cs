/*
 * An empty panel type, opened by DlgCampAwardExpain's description button.
 */
using UnityEngine;

public class DlgCampAwardDesc : DlgPanel
{
}
