using UnityEngine;

/// <summary>
/// On the Referrer prefab. Hands out the menu sprites by name.
/// </summary>
public class ReferenceScript : MonoBehaviour
{
	public Sprite[] sprites;

	public Sprite GetSprite(string spriteName)
	{
		foreach (Sprite sprite in sprites)
		{
			if (sprite.name.Equals(spriteName))
			{
				return sprite;
			}
		}
		return null;
	}
}
