/*
 * Checks the game's standalone helpers and saved state: the UtilityFunctions mapping and rotation
 * math, the PlayerEnergy limits, and UserPrefs values that come back through UserPrefs.Load after
 * EngineHost.Reset.
 */
using UnityEngine;
using Xunit;

public class CoreTests : HostTest
{
	[Fact]
	public void ScaleMapsAndExtrapolates()
	{
		// scale maps 0..10 linearly onto 100..200: 5 gives 150, and 15, outside the input range,
		// continues the line to 250.
		Assert.Equal(150f, UtilityFunctions.scale(0, 10, 100, 200, 5), 3);
		Assert.Equal(250f, UtilityFunctions.scale(0, 10, 100, 200, 15), 3);
		Assert.Equal(0.6f, UtilityFunctions.scale(0.1f, 1f, 0.6f, 1f, 0.1f), 3);
	}

	[Fact]
	public void EulerAnglesBetweenTakesTheShortWayRound()
	{
		// From 350° to 10° the result is +20, not −340, and the reverse gives −20.
		Vector3 delta = UtilityFunctions.eulerAnglesBetween(Quaternion.Euler(0, 350, 0), Quaternion.Euler(0, 10, 0));
		Assert.Equal(20f, delta.y, 2);
		delta = UtilityFunctions.eulerAnglesBetween(Quaternion.Euler(0, 10, 0), Quaternion.Euler(0, 350, 0));
		Assert.Equal(-20f, delta.y, 2);
	}

	[Fact]
	public void LookAtTargetHorizontalTurnsOnlyAboutTheVerticalAxis()
	{
		Transform obj = Make("obj").transform;
		Transform target = Make("target").transform;
		// The target is up and to the side at (10, 10, 0); the object faces it only about y, at
		// 90°, with no tilt from the height.
		target.position = new Vector3(10, 10, 0);
		UtilityFunctions.lookAtTargetHorizontal(obj, target, 100f);
		Assert.Equal(0f, obj.eulerAngles.x, 2);
		Assert.Equal(0f, obj.eulerAngles.z, 2);
		Assert.Equal(90f, obj.eulerAngles.y, 2);
	}

	[Fact]
	public void EnergyGoesBelowZeroOnlyFromAPositiveValueAndRegeneratesUpTo100()
	{
		PlayerEnergy energy = new PlayerEnergy(100);
		// ReduceEnergy takes 3 to −2, but from −2 a further reduction leaves the value unchanged;
		// regeneration from 99 stops at 100.
		energy.SetCurrentEnergy(3);
		energy.ReduceEnergy(5);
		Assert.Equal(-2, energy.GetCurrentEnergy());
		energy.ReduceEnergy(5);
		Assert.Equal(-2, energy.GetCurrentEnergy());
		energy.SetCurrentEnergy(99);
		energy.RegenerateEnergy();
		energy.RegenerateEnergy();
		Assert.Equal(100, energy.GetCurrentEnergy());
	}

	[Fact]
	public void SavedSettingsSurviveARestart()
	{
		UserPrefs.isSound = false;
		UserPrefs.totalCoins = 1234;
		UserPrefs.currentChallenge3 = 2;
		UserPrefs.randomizeLocationChallenge[10] = true;
		// Cat 1 is the only unlocked cat, which matches playerUnlockArray reading false, true,
		// false, false after loading.
		UserPrefs.catData = new System.Collections.Generic.List<Cat> { new Cat(), new Cat { catNo = 1, catUnlocked = true, currHat = 2 }, new Cat(), new Cat() };
		UserPrefs.catData[1].unlockedHats[2] = true;
		UserPrefs.Save();

		// Reset followed by overwriting the in-memory values ensures the asserts see only what
		// Load reads back from the saved data.
		EngineHost.Reset();
		UserPrefs.isSound = true;
		UserPrefs.totalCoins = 0;
		UserPrefs.catData = null;
		UserPrefs.Load();

		Assert.False(UserPrefs.isSound);
		Assert.Equal(1234, UserPrefs.totalCoins);
		Assert.Equal(2, UserPrefs.currentChallenge3);
		Assert.True(UserPrefs.randomizeLocationChallenge[10]);
		Assert.Equal(new[] { false, true, false, false }, UserPrefs.playerUnlockArray);
		Assert.Equal(2, UserPrefs.catData[1].currHat);
		Assert.True(UserPrefs.catData[1].unlockedHats[2]);
	}
}
