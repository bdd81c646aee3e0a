/// <summary>
/// Fixed game data. Rewards are indexed [area][challenge], each row as long as that area's list in
/// ChallengeManager.LoadChallenge (area 10 is the tutorial). Prices are per dog and per accessory.
/// </summary>
public static class Constants
{
	public static readonly int[][] CHALLENGE_SCORES = new int[][] {
		new int[] {100, 150, 200}, new int[] {100, 150}, new int[] {100, 150, 200, 250, 300}, new int[] {150, 200},
		new int[] {150, 200}, new int[] {200, 250}, new int[] {200, 250}, new int[] {250, 300}, new int[] {250, 300},
		new int[] {300, 350}, new int[] {0, 0, 0, 0, 0, 0}
	};

	public static readonly int[][] CHALLENGE_COINS = new int[][] {
		new int[] {50, 75, 100}, new int[] {50, 75}, new int[] {50, 75, 100, 125, 150}, new int[] {75, 100},
		new int[] {75, 100}, new int[] {100, 125}, new int[] {100, 125}, new int[] {125, 150}, new int[] {125, 150},
		new int[] {150, 200}, new int[] {0, 0, 0, 0, 0, 0}
	};

	public static readonly int[][] CHALLENGE_GEMS = new int[][] {
		new int[] {1, 1, 2}, new int[] {1, 1}, new int[] {1, 1, 2, 2, 3}, new int[] {1, 2},
		new int[] {1, 2}, new int[] {2, 2}, new int[] {2, 2}, new int[] {2, 3}, new int[] {2, 3},
		new int[] {3, 3}, new int[] {0, 0, 0, 0, 0, 0}
	};

	// Dog 0 is free, dog 1 costs coins only, dog 2 gems only, dog 3 both.
	public static readonly int[] catPriceCoins = {0, 500, 0, 1500};
	public static readonly int[] catPriceGems = {0, 0, 10, 15};

	// Item 0 costs coins only, item 1 gems only, item 2 both.
	public static readonly int[] hatPriceCoins = {100, 0, 300};
	public static readonly int[] hatPriceGems = {0, 2, 3};
	public static readonly int[] glassesPriceCoins = {150, 0, 350};
	public static readonly int[] glassesPriceGems = {0, 3, 4};
	public static readonly int[] shoesPriceCoins = {200, 0, 400};
	public static readonly int[] shoesPriceGems = {0, 4, 5};

	// Stats on a 0 to 10 scale, and the sprite with each dog's name.
	public static readonly int[] attack = {5, 6, 7, 9};
	public static readonly int[] speed = {5, 6, 8, 9};
	public static readonly int[] jump = {4, 6, 7, 8};
	public static readonly string[] catNames = {"name_dog1", "name_dog2", "name_dog3", "name_dog4"};
}
