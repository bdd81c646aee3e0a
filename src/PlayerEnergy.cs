/*
 * Integer energy pool that starts full and is changed by fixed decrements and by one-point
 * regeneration steps.
 */
using UnityEngine;

public class PlayerEnergy
{

    private int currentEnergy;
    private int totalEnergy;

    public PlayerEnergy(int totalEnergy) {
        this.totalEnergy = totalEnergy;
        currentEnergy = totalEnergy;
    }

    public int GetTotalEnergy() {
        return totalEnergy;
    }

    public int GetCurrentEnergy() {
        return currentEnergy;
    }

    public void SetCurrentEnergy(int energy) {
        currentEnergy = energy;
    }

    /// <summary>
    /// Skipped at or below zero, but one call can still go negative: 3 minus 5 leaves -2.
    /// </summary>
    public void ReduceEnergy(int energyDecrement) {
        if (currentEnergy > 0) {
            currentEnergy -= energyDecrement;
        }
    }

    /// <summary>
    /// Adds one per call while below 100, which is the total Player uses.
    /// </summary>
    public void RegenerateEnergy() {
        if (currentEnergy < 100) {
            currentEnergy++;
        }
    }
}
