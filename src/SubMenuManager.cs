using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the dimmed background behind a popup: the scene's background object, or else a blank image
/// made for it.
/// </summary>
public class SubMenuManager : SingeltonBase<SubMenuManager>
{
	public GameObject background;

	public void EnableBackground()
	{
		if (background == null)
		{
			background = new GameObject("Background");
			background.AddComponent<Image>();
		}
		background.SetActive(true);
	}
}
