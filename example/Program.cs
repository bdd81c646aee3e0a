// Does the engine's part for the menu scene (its objects, prefabs and placeholder art), runs it a few
// seconds and clicks Settings and Play as a player would, printing what happens.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static void Main()
	{
		// Registered before MenuScene is loaded below. It builds the objects that the scripts find
		// by name or tag, and the Manager carries PauseResume and SoundManager.
		EngineHost.AddScene("MenuScene", () =>
		{
			new GameObject("SwitchScene").AddComponent<SwitchScene>();
			GameObject manager = new GameObject("Manager") { tag = "Manager" };
			manager.AddComponent<PauseResume>();
			SoundManager sounds = manager.AddComponent<SoundManager>();
			// SoundManager plays musicClips[0] as the menu music and otherSounds[0] as the button
			// click, so one clip in each is enough here.
			sounds.musicClips = new[] { new AudioClip { name = "menu music" } };
			sounds.otherSounds = new[] { new AudioClip { name = "click" } };
		});

		// The tag is how Show tells whether a menu is on screen. The path is the one MenuManager
		// and GameManager pass to Resources.Load.
		GameObject mainMenu = Prefab("uGUIMenus/MainMenu", "MainMenu");
		foreach (string button in new[] { "logo", "btn_PlayMM", "btn_Settings" })
			Child(button, mainMenu).AddComponent<MainMenuListener>();
		Prefab("uGUIMenus/PlayerSelectionMenu", "PlayerSelectionMenu");
		GameObject settings = Prefab("uGUIMenus/LevelSettings", "LevelSettings");
		// Each toggle carries an Image as well as its listener.
		Child("SoundToggle", settings, "btnSound").AddComponent<Image>().gameObject.AddComponent<LevelSettingsListener>();
		Child("MusicToggle", settings, "btnMusic").AddComponent<Image>().gameObject.AddComponent<LevelSettingsListener>();
		Child("btn_Cancel", settings).AddComponent<LevelSettingsListener>();
		// GetSprite matches these names exactly.
		Prefab("Referrer", "Referrer").AddComponent<ReferenceScript>().sprites = Array.ConvertAll(
			new[] { "sound-on", "sound-off", "music-on", "music-off" }, name => new Sprite { name = name });

		Application.LoadLevel("MenuScene");
		// Runs the scene's start-up before the first click.
		EngineHost.Run(3f);
		Show("menu scene started");
		Click("btn_Settings");
		Show("Settings clicked");
		Click("SoundToggle");
		Show("Sound toggled");
		Click("btn_Cancel");
		Show("Settings closed");
		Click("btn_PlayMM");
		Show("Play clicked");
	}

	static GameObject Prefab(string path, string tag)
	{
		// The object is named after the last path part: "uGUIMenus/MainMenu" gives "MainMenu".
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { tag = tag };
		EngineHost.AddResource(path, prefab);
		return prefab;
	}

	static GameObject Child(string name, GameObject parent, string tag = "Untagged")
	{
		GameObject child = new GameObject(name) { tag = tag };
		child.transform.SetParent(parent.transform);
		return child;
	}

	// As the UI does for a button: BtnOnClick on the button's object, then the frame goes on.
	static void Click(string button)
	{
		// GameObject.Find sees only active objects, so the button must be in a menu that is shown.
		// Without a match, SendMessage is called on null and throws.
		GameObject.Find(button).SendMessage("BtnOnClick");
		EngineHost.Step();
	}

	static void Show(string what)
	{
		SoundManager sounds = SingeltonBase<SoundManager>.Instance;
		Console.WriteLine("== " + what + ": state " + GameManager.Instance.GetCurrentGameState()
			+ ", main menu " + (GameObject.FindWithTag("MainMenu") != null ? "shown" : "hidden")
			+ ", settings " + (GameObject.FindWithTag("LevelSettings") != null ? "open" : "closed")
			+ ", selection menu " + (GameObject.FindWithTag("PlayerSelectionMenu") != null ? "shown" : "hidden")
			+ ", music " + (sounds.musicSource.isPlaying ? "playing" : "stopped")
			+ ", sound " + (UserPrefs.isSound ? "on" : "off")
			+ ", logo scale " + GameObject.Find("logo")?.transform.localScale);
	}
}
