/*
 * Help dialog holding one panel per entry; ShowHelp hides them all, then shows the panel at the
 * index if it is in range, so an out-of-range index leaves none visible.
 */
using UnityEngine;
using BelraVex;

public class DlgLeagueActivityHelp : DlgPanel
{
	public GameObject[] helps;

	public void ShowHelp(int index)
	{
		if (helps != null)
		{
			for (int i = 0; i < helps.Length; i++)
			{
				if (helps[i] != null)
				{
					helps[i].gameObject.SetActive(false);
				}
			}
			
			if (index >= 0 && index < helps.Length)
			{
				if (helps[index] != null)
				{
					helps[index].gameObject.SetActive(true);
				}
			}
		}
	}
}
