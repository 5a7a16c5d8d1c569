/*
 * Declares a separate panel type that inherits all behaviour from DlgWelfareMultiAward unchanged.
 */
using UnityEngine;

public class DlgWelfareEraserPreview : DlgWelfareMultiAward
{
}
