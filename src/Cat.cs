using System;

/// <summary>
/// One dog of the selection menu: whether it is bought, what it wears (-1 = nothing) and which
/// accessories it owns.
/// </summary>
[Serializable]
public class Cat
{
	public int catNo;
	public bool catUnlocked;
	public int currHat = -1;
	public int currGlasses = -1;
	public int currShoes = -1;
	public bool[] unlockedHats = new bool[Variables.totalHats];
	public bool[] unlockedGlasses = new bool[Variables.totalGlasses];
	public bool[] unlockedShoes = new bool[Variables.totalShoes];
}
