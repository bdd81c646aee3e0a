using UnityEngine;

/// <summary>
/// The scene's T, or else a new GameObject holding T that is kept across scene loads. A destroyed
/// instance compares equal to null, so it is looked up again.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}
}
