/// <summary>
/// A plain class, created the first time Instance is read.
/// </summary>
public class SingeltonClass<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}
