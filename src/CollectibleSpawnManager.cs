using UnityEngine;

/// <summary>
/// On the Manager. Puts out a new set of bronze coins, one at each child of spawnPositions.
/// </summary>
public class CollectibleSpawnManager : MonoBehaviour
{
	public GameObject bronzeCoin;
	public Transform spawnPositions;

	public void spawnBronzeCoins()
	{
		for (int i = 0; i < spawnPositions.childCount; i++)
		{
			Transform spawnPosition = spawnPositions.GetChild(i);
			Instantiate(bronzeCoin, spawnPosition.position, spawnPosition.rotation);
		}
		// The pickups start counting toward the next set again.
		Variables.bronzeCoinsCollected = 0;
	}
}
