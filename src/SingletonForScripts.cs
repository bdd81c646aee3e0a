using UnityEngine;

/// <summary>
/// The scene's T. It lives and dies with the scene, so it is looked up again after a scene load.
/// </summary>
public class SingletonForScripts<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
