/*
 * Panel holding only the male and female name labels.
 */
using SLG;
using UnityEngine;

public class DlgMarriageEngaged : DlgPanel
{
	public UILabel MaleNameLabel;
	public UILabel FemaleNameLabel;
}
