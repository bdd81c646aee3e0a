using UnityEngine;

/// <summary>
/// A coin that can be picked up once: hideCoin takes it out of play.
/// </summary>
public class Coin : Collectible
{
	protected bool isActive;
	protected Transform coinTransform;

	public void coinInitialize(int value, Transform coin)
	{
		initializeParameters(value);
		coinTransform = coin;
		isActive = true;
	}

	public void hideCoin()
	{
		isActive = false;
		gameObject.SetActive(false);
	}
}
