using UnityEngine;

/// <summary>
/// On the Manager. Pausing sets Variables.isPaused, which PlayerController reads; Time.timeScale is
/// left alone so the tutorial's delayed calls still run.
/// </summary>
public class PauseResume : MonoBehaviour
{
	public void pauseGame()
	{
		Variables.isPaused = true;
	}

	public void resumeGame()
	{
		Variables.isPaused = false;
	}
}
