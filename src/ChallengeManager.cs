/*
 * Runs the quest areas and the step-by-step tutorial. Start builds a table of objective IDs for
 * each area, gathers the quest prefab arrays into questSetup, and then shows either the challenge
 * picker or the current tutorial step, depending on UserPrefs.isTutorialFinished.
 * StartLocationChallenge spawns an area's saved challenge prefab and writes the area and challenge
 * index into Variables, where AdsManager reads them to pay rewards and DestroyQuestPrefabs reads
 * them to find the spawned copy. Objective scripts report an ID through UpdateTutorial or
 * UpdateChallenge. A matching ID advances the progress stored in UserPrefs, which is then saved.
 * Once an area has been played through in order, its randomize flag is set and each later
 * challenge is drawn at random.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeManager : SingletonForScripts <ChallengeManager>
{
	/// <summary>
	/// Parent of the selectable challenge locations; visible while choosing a challenge, hidden
	/// during a running challenge or the tutorial.
	/// </summary>
	public GameObject challengeAreas;
	public GameObject[] tutorialAreas; // All the tutorial GameObjects go here
	private List<int>[] challengeList; // Holds which tutorial or challenge numbers belong to each quest area
	/// <summary>
	/// Index into the current area's challengeList entry; copied to Variables.selectedChallengeID,
	/// which AdsManager and DestroyQuestPrefabs read.
	/// </summary>
	private int selectedChallenge; 
	public GameObject[] quest1Area, quest2Area, quest3Area, quest4Area, quest5Area, quest6Area, quest7Area, quest8Area, quest9Area, quest10Area;
	/// <summary>
	/// Rows follow area index 0–9 (quest1Area is row 0), so questSetup[area][challenge] is the
	/// prefab that StartLocationChallenge spawned.
	/// </summary>
	private GameObject[][] questSetup; // Holds all the GameObjects on all the quests
	private ArrowDirectionController challangeArrow; // arrow controller
	
	/// <summary>
	/// Runs before Start, so ShowTutorial always begins at the first step when this object loads.
	/// </summary>
	void Awake()
	{
		Variables.selectedTutorialID  = 0;

	}
	void Start () 
	{
		// Loaded first because isTutorialFinished is read just below and the per-area challenge
		// indices are read in StartLocationChallenge.
		UserPrefs.Load ();

		// Twelve lists: areas 0–9, the tutorial at 10, and 11, which LoadChallenge leaves empty.
		challengeList = new List<int>[12];

		// Requires an object tagged AlignedArrow whose first child carries an
		// ArrowDirectionController.
		challangeArrow = GameObject.FindGameObjectWithTag ("AlignedArrow").transform.GetChild (0).GetComponent<ArrowDirectionController>();

		for (int i = 0; i < 12; i++)
		{
		challengeList[i] = new List<int>();
		LoadChallenge(i);
		}
		questSetup = new GameObject[][] {quest1Area, quest2Area, quest3Area, quest4Area, quest5Area, quest6Area, quest7Area, quest8Area, quest9Area, quest10Area};
		
		if(UserPrefs.isTutorialFinished)
		{
			HideTutorial();
			ShowChallenges();
			
			foreach(GameObject go in tutorialAreas)
				go.SetActive(false);
		}
		else
		{
			HideChallenges();
			
			ShowTutorial();
			// ShowTutorial has just scheduled ShowTutorialPanel for 2 s later; hiding the panel
			// now keeps it off until then.
			GameObject.FindWithTag("Hud").GetComponent<EventHandler>().HideTutorialPanel();
			GameObject.FindWithTag("Manager").GetComponent<PauseResume>().pauseGame();

			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial:Start");

			// Clears the flag HideChallenges set, so UpdateChallenge ignores objective reports for
			// the whole tutorial.
			Variables.isChallengeOn = false;
		}
	}
	
	

	
	/// <summary>
	/// Areas 0–9 map to UserPrefs.currentChallenge1–10, quest1Area–quest10Area and
	/// isChallenge1On–10On. The saved index must lie inside that area's prefab array. For any other
	/// areaID no branch runs: selectedChallenge and currentChallengeArea keep their earlier values,
	/// and the logging, timer, camera and arrow steps still run.
	/// </summary>
	public void StartLocationChallenge(int areaID)
	{
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler>().ToggleTimePanel(1);
		
		if(areaID.Equals(0)) 
		{
			selectedChallenge = UserPrefs.currentChallenge1;
			Variables.currentChallengeArea = 0;
			Variables.isChallenge1On = true;
			Instantiate(quest1Area[selectedChallenge]);
		}
		else if(areaID.Equals(1))
		{
			selectedChallenge = UserPrefs.currentChallenge2;
			Variables.currentChallengeArea = 1;
			Variables.isChallenge2On = true;
			Instantiate(quest2Area[selectedChallenge]);
			
		}
		else if(areaID.Equals(2))
		{
			selectedChallenge = UserPrefs.currentChallenge3;
			Variables.currentChallengeArea = 2;
			Variables.isChallenge3On = true;
			Instantiate(quest3Area[selectedChallenge]);
			
		}
		else if(areaID.Equals(3))
		{
			selectedChallenge = UserPrefs.currentChallenge4;
			Variables.currentChallengeArea = 3;
			Variables.isChallenge4On = true;
			Instantiate(quest4Area[selectedChallenge]);
			
		}
		else if(areaID.Equals(4))
		{
			selectedChallenge = UserPrefs.currentChallenge5;
			Variables.currentChallengeArea = 4;
			Variables.isChallenge5On = true;
			Instantiate(quest5Area[selectedChallenge]);
		}
		else if(areaID.Equals(5))
		{
			selectedChallenge = UserPrefs.currentChallenge6;
			Variables.currentChallengeArea = 5;
			Variables.isChallenge6On = true;
			Instantiate(quest6Area[selectedChallenge]);
		}
		else if(areaID.Equals(6))
		{
			selectedChallenge = UserPrefs.currentChallenge7;
			Variables.currentChallengeArea = 6;
			Variables.isChallenge7On = true;
			Instantiate(quest7Area[selectedChallenge]);
		}
		else if(areaID.Equals(7))
		{
			selectedChallenge = UserPrefs.currentChallenge8;
			Variables.currentChallengeArea = 7;
			Variables.isChallenge8On = true;
			Instantiate(quest8Area[selectedChallenge]);
		}
		else if(areaID.Equals(8))
		{
			selectedChallenge = UserPrefs.currentChallenge9;
			Variables.currentChallengeArea = 8;
			Variables.isChallenge9On = true;
			Instantiate(quest9Area[selectedChallenge]);
		}
		else if(areaID.Equals(9))
		{
			selectedChallenge = UserPrefs.currentChallenge10;
			Variables.currentChallengeArea = 9;
			Variables.isChallenge10On = true;
			Instantiate(quest10Area[selectedChallenge]);
		}
		// Area and index are joined with no separator: area 2, challenge 1 gives
		// "GamePlay::LevelStart21".
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("GamePlay::LevelStart"+Variables.currentChallengeArea+selectedChallenge);

		Variables.selectedChallengeID = selectedChallenge;
		
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().setChallengeTimer ();
		GameObject.FindWithTag("Hud").GetComponent<EventHandler>().ShowPlayerEnergyBar();
		CameraPositionController.Instance.SetCameraPosition (); // Set camera position for new challenge
		challangeArrow.EnableHintArrow ();
	}

	/// <summary>
	/// Each list holds 0 to n−1, so an entry's value equals its position and an objective ID equals
	/// the challenge index. Only the counts differ: area 0 has 3, area 2 has 5, the tutorial has 6,
	/// and the other areas have 2.
	/// </summary>
	private void LoadChallenge(int challengeNumber)
	{
		switch (challengeNumber)
		{
		case 0:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			challengeList[challengeNumber].Add(2);
			break;
		case 1:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 2:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			challengeList[challengeNumber].Add(2);
			challengeList[challengeNumber].Add(3);
			challengeList[challengeNumber].Add(4);
			break;
		case 3:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 4:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 5:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 6:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 7:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 8:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 9:

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			break;
		case 10: // Tutorials

			challengeList[challengeNumber].Add(0);
			challengeList[challengeNumber].Add(1);
			challengeList[challengeNumber].Add(2);
			challengeList[challengeNumber].Add(3);
			challengeList[challengeNumber].Add(4);
			challengeList[challengeNumber].Add(5);			
			break;
		}
	}
	
	/// <summary>
	/// Valid only while currentChallengeArea is 0–9, because questSetup has ten rows.
	/// </summary>
	public void DestroyQuestPrefabs()
	{
		// Uses the current area and challenge ID, so call it before either one changes.
		// The quest was instantiated, so its copy carries Unity's "(Clone)" suffix.
		string goToDestroy = questSetup[Variables.currentChallengeArea][Variables.selectedChallengeID].name + "(Clone)";
		Destroy(GameObject.Find(goToDestroy));
	}
	
	/// <summary>
	/// Sets isChallengeOn, which UpdateChallenge requires before it accepts any objective report.
	/// </summary>
	public void HideChallenges()
	{
		Variables.isChallengeOn = true;
		
		challengeAreas.SetActive (false);
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().ToggleRadar (false);
	}
	
	/// <summary>
	/// Clears isChallengeOn and all eleven per-area flags at once, whichever area was running, then
	/// brings back the location picker and the radar.
	/// </summary>
	public void ShowChallenges()
	{
		Variables.isChallengeOn = false;
		Variables.isChallenge1On = false;
		Variables.isChallenge2On = false;
		Variables.isChallenge3On = false;
		Variables.isChallenge4On = false;
		Variables.isChallenge5On = false;
		Variables.isChallenge6On = false;
		Variables.isChallenge7On = false;
		Variables.isChallenge8On = false;
		Variables.isChallenge9On = false;
		Variables.isChallenge10On = false;
		Variables.isChallenge11On = false;

		challengeAreas.SetActive (true);
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().ToggleRadar (true);
	}
	
	/// <summary>
	/// Shows the step stored in Variables.selectedTutorialID. Step 0 also schedules the tutorial
	/// camera for 2 s later. The step's description is set at once, but the panel appears only
	/// after the 2 s delay.
	/// </summary>
	public void ShowTutorial()
	{		
		Variables.currentChallengeArea = 10;
		Variables.isTutorialOn = true;
		Variables.isJoystickMoved = false;
		
		selectedChallenge  = Variables.selectedTutorialID;
		
		Variables.selectedChallengeID = selectedChallenge;
		
		float delayPanel = 2f;

		if(selectedChallenge.Equals(0))
		{
			CameraPositionController.Instance.Invoke ("SetTutorialCamera",delayPanel);
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial:ThiefCameraSwitch");
		}
		
		// Example: at step 3, tutorial areas 0, 1 and 2 are turned off and area 3 is turned on; at
		// step 6 or more, none is turned on.
		for(int i = 0; i < selectedChallenge; i++)
		{
			tutorialAreas[i].SetActive(false);
		}
		
		if(selectedChallenge < challengeList[Variables.currentChallengeArea].Count)
		{
			tutorialAreas[selectedChallenge].SetActive(true);
		}
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().Invoke ("ShowTutorialPanel", delayPanel);
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().SetNewTutorialDescription (selectedChallenge);
		
		
		challengeAreas.SetActive (false);
	}
	
	/// <summary>
	/// Logs completion, clears isTutorialOn and brings back the tutorial-free HUD; it leaves
	/// isTutorialFinished unchanged, which UpdateTutorial sets.
	/// </summary>
	public void HideTutorial()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial:Completed");
		
		
		Variables.isTutorialOn = false;
		GameObject.FindWithTag("Hud").GetComponent<EventHandler>().HideTutorialPanel();
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().ToggleRadar (true);
		
		challengeAreas.SetActive (true);
	}
	
	/// <summary>
	/// Advances only when the tutorial area (10) is current and the reported ID equals the entry at
	/// the current step. Trace at the last step, 5: a report of 5 turns off area 5 and moves to
	/// step 6. No area 6 exists, so nothing new is shown, and because 6 is at least the count of 6,
	/// the finish block runs.
	/// </summary>
	public void UpdateTutorial(int tutorialID)
	{
		if(Variables.isTutorialOn)
		{
			selectedChallenge = Variables.selectedTutorialID;
			
			if(challengeList[Variables.currentChallengeArea][selectedChallenge].Equals(tutorialID) && Variables.currentChallengeArea.Equals(10))
			{
				if(selectedChallenge < challengeList[Variables.currentChallengeArea].Count)
				{
					tutorialAreas[selectedChallenge].SetActive(false);
					selectedChallenge++;
					Variables.selectedTutorialID = selectedChallenge;
					
					if(selectedChallenge < challengeList[Variables.currentChallengeArea].Count)
					{
						tutorialAreas[selectedChallenge].SetActive(true);
						GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().SetNewTutorialDescription (selectedChallenge);
					}
					
				}
				
				// When tutorial is finished
				if(Variables.selectedTutorialID >= challengeList[Variables.currentChallengeArea].Count)
				{
					HideTutorial();
					
					// The flag is set before Save so it persists; on later loads Start takes the
					// challenge path.
					UserPrefs.isTutorialFinished = true;
					GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().Invoke ("ShowRadarTutorial",0.75f);
					
					UserPrefs.Save();
					// isChallengeOn stays false until HideChallenges runs, so challenge reports
					// are still ignored right after the tutorial.
					Variables.isChallengeOn = false;

					GameObject.FindWithTag("Player").GetComponent<PlayerPosition>().SetPlayerPosition();
					
				} // End of tutorials
				
			}
			
		}
	}
	
	/// <summary>
	/// A matching report advances the running area's saved index. While the area's randomize flag
	/// is off, the index counts up one per completion. When it reaches the list count, the flag is
	/// set and an index is drawn at random. From then on every completion draws one, which can
	/// repeat the same challenge. selectedChallenge is left unchanged, so the log below names the
	/// challenge just finished.
	/// </summary>
	public void UpdateChallenge(int objectiveID) 
	{
		if(Variables.isChallengeOn) // checks if challenge is supposed to be updated
		{
			if(challengeList[Variables.currentChallengeArea][selectedChallenge] == objectiveID) // Checks if the caller is indeed the one we're looking for
			{
				// Example for area 1 (2 entries): currentChallenge2 goes 0→1 on the first win,
				// then 1→2 on the second; 2 ≥ 2, so the flag is set and a random 0 or 1 replaces
				// it.
				if(Variables.currentChallengeArea ==0)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge1++; // Update current challenge
					if(UserPrefs.currentChallenge1>= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(0);
					}
					}
					else
					{
						RandomizeChallenge(0);
					}
				}
				else if(Variables.currentChallengeArea ==1)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge2++; // Update current challenge
					if(UserPrefs.currentChallenge2>= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(1);
					}
					}
					else
					{
						RandomizeChallenge(1);
					}
				}
				else if(Variables.currentChallengeArea ==2)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge3++; // Update current challenge
					if(UserPrefs.currentChallenge3>= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(2);
					}
					}
					else
					{
						RandomizeChallenge(2);
					}
				}
				else if(Variables.currentChallengeArea ==3)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge4++; // Update current challenge
					if(UserPrefs.currentChallenge4>= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(3);
					}
					}
					else
					{
						RandomizeChallenge(3);
					}
				}
				else if(Variables.currentChallengeArea ==4)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge5++; // Update current challenge
					if(UserPrefs.currentChallenge5>= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(4);
					}
					}
					else
					{
						RandomizeChallenge(4);
					}
				}
				else if(Variables.currentChallengeArea ==5)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge6++; // Update current challenge
					if(UserPrefs.currentChallenge6>= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(5);
					}
					}
					else
					{
						RandomizeChallenge(5);
					}
				}
				else if(Variables.currentChallengeArea ==6)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge7++; // Update current challenge
					if(UserPrefs.currentChallenge7 >= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(6);
					}
					}
					else
					{
						RandomizeChallenge(6);
					}
				}
				else if(Variables.currentChallengeArea ==7)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge8++; // Update current challenge
					if(UserPrefs.currentChallenge8 >= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(7);
					}
					}
					else
					{
						RandomizeChallenge(7);
					}
				}
				else if(Variables.currentChallengeArea ==8)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge9++; // Update current challenge
					if(UserPrefs.currentChallenge9 >= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(8);
					}
					}
					else
					{
						RandomizeChallenge(8);
					}
				}
				else if(Variables.currentChallengeArea ==9)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge10++; // Update current challenge
					if(UserPrefs.currentChallenge10 >= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(9);
					}
					}
					else
					{
						RandomizeChallenge(9);
					}
				}
				else if(Variables.currentChallengeArea == 10)
				{
					if(!UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea])
					{
					UserPrefs.currentChallenge11++; // Update current challenge
					if(UserPrefs.currentChallenge11 >= challengeList[Variables.currentChallengeArea].Count)
					{
						UserPrefs.randomizeLocationChallenge[Variables.currentChallengeArea] = true;
						RandomizeChallenge(10);
					}
					}
					else
					{
						RandomizeChallenge(10);
					}
				}
				
				// Progress is saved only after the timer stop, energy bar and arrow updates are
				// triggered, so all of them run on the same completion.
				SingeltonBase<GAManager>.Instance.LogDesignEvent ("GamePlay::LevelComplete"+Variables.currentChallengeArea+selectedChallenge);


				SingeltonBase<SoundManager>.Instance.playOtherSound (1);
				GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().StopTimerOnSuccess ();
								GameObject.FindWithTag("Hud").GetComponent<EventHandler>().HidePlayerEnergyBar();
				UserPrefs.Save();
				challangeArrow.HideArrow();

			}
		}
	}
	
	/// <summary>
	/// Picks by Variables.currentChallengeArea rather than by the argument; UpdateChallenge always
	/// passes that same value. The integer Random.Range excludes its upper bound, so area 2 (5
	/// entries) yields 0–4.
	/// </summary>
	private void RandomizeChallenge(int challengeLocation)
	{
		if(Variables.currentChallengeArea ==0)
				{
					UserPrefs.currentChallenge1 = Random.Range(0, challengeList[0].Count);
				}
				else if(Variables.currentChallengeArea ==1)
				{
					UserPrefs.currentChallenge2 = Random.Range(0, challengeList[1].Count);
				}
				else if(Variables.currentChallengeArea ==2)
				{
					UserPrefs.currentChallenge3 = Random.Range(0, challengeList[2].Count);
				}
				else if(Variables.currentChallengeArea ==3)
				{
					UserPrefs.currentChallenge4 = Random.Range(0, challengeList[3].Count);
				}
				else if(Variables.currentChallengeArea ==4)
				{
					UserPrefs.currentChallenge5 = Random.Range(0, challengeList[4].Count);
				}
				else if(Variables.currentChallengeArea ==5)
				{
					UserPrefs.currentChallenge6 = Random.Range(0, challengeList[5].Count);
				}
				else if(Variables.currentChallengeArea ==6)
				{
					UserPrefs.currentChallenge7 = Random.Range(0, challengeList[6].Count);
				}
				else if(Variables.currentChallengeArea ==7)
				{
					UserPrefs.currentChallenge8 = Random.Range(0, challengeList[7].Count);
				}
				else if(Variables.currentChallengeArea ==8)
				{
					UserPrefs.currentChallenge9 = Random.Range(0, challengeList[8].Count);
				}
				else if(Variables.currentChallengeArea ==9)
				{
					UserPrefs.currentChallenge10 = Random.Range(0, challengeList[9].Count);
				}
		else if(Variables.currentChallengeArea ==10)
		{
			UserPrefs.currentChallenge11 = Random.Range(0, challengeList[10].Count);
		}
	}
}
