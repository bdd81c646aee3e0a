using System;
using UnityEngine;
using Xunit;

public class ActionTests : HostTest
{
	/// <summary>
	/// Marks the tutorial finished and saves that before Gameplay builds the scene, then adds the
	/// quest-complete prefab; the tests start and hide quests through the ChallengeManager it
	/// returns.
	/// </summary>
	static ChallengeManager Play()
	{
		UserPrefs.isTutorialFinished = true;
		UserPrefs.Save();
		ChallengeManager challenges = Gameplay();
		QuestCompletePrefab();
		return challenges;
	}

	/// <summary>
	/// Looked up by the Player tag on every use, so it always gives the dog of the scene that is
	/// current when called.
	/// </summary>
	static PlayerController Dog => GameObject.FindWithTag("Player").GetComponent<PlayerController>();

	static EasyMobileJoystick Stick => GameObject.FindWithTag("Joystick").GetComponent<EasyMobileJoystick>();

	/// <summary>
	/// A BoxCollider on a new object, passed to OnTriggerEnter as the thing touched; the tests give
	/// it the tag they need, Target for the drop area and Wait for a crossing.
	/// </summary>
	static Collider Touch(string name, string tag) => Make<BoxCollider>(name, tag);

	[Fact]
	public void StickDrivesTheDog()
	{
		UserPrefs.playerID = 2;
		Play();
		SoundManager sounds = Sounds();
		EngineHost.Step();
		Transform dog = Dog.transform;
		Animator animator = Dog.GetComponent<Animator>();

		// Stick at 0.3 forward for a single frame: the animator's Speed reads 0.689, yet
		// PlayRunSound plays no clip.
		Stick.position = new Vector2(0f, 0.3f);
		EngineHost.Step();
		Assert.Equal(0.689f, animator.GetFloat("Speed"), 3);
		Dog.PlayRunSound();
		Assert.Null(sounds.effectsSource.lastOneShot);
		Stick.position = new Vector2(0f, 1f);
		EngineHost.Run(1f);
		// Read as 0.103 per second at full stick over the 1 s run, plus the one earlier 0.02 s
		// frame at stick 0.3: 0.103 + 0.3 × 0.103 × 0.02 ≈ 0.1036.
		Assert.Equal(0.103f + 0.3f * 0.103f * 0.02f, dog.position.z, 4);
		Assert.True(animator.GetBool("IsLocomotion"));
		// Now that IsLocomotion is set, the run sound plays as a one-shot clip named run.
		Dog.PlayRunSound();
		Assert.Equal("run", sounds.effectsSource.lastOneShot.name);

		float z = dog.position.z;
		// Full stick backward moves the dog only 0.0127 back in 1 s, far less than the 0.103 it
		// goes forward.
		Stick.position = new Vector2(0f, -1f);
		EngineHost.Run(1f);
		Assert.Equal(z - 0.0127f, dog.position.z, 4);

		z = dog.position.z;
		// Full stick sideways turns the dog to 40° about y in 1 s without moving it along z.
		Stick.position = new Vector2(1f, 0f);
		EngineHost.Run(1f);
		Assert.Equal(40f, dog.eulerAngles.y, 2);
		Assert.Equal(z, dog.position.z, 5);

		// A stick this close to the centre counts as idle: locomotion ends and the heading stays
		// at 40°.
		Stick.position = new Vector2(0.05f, -0.05f);
		EngineHost.Step();
		Assert.True(animator.GetBool("IsIdle"));
		Assert.False(animator.GetBool("IsLocomotion"));
		Assert.Equal(40f, dog.eulerAngles.y, 2);
	}

	[Fact]
	public void AttackGrabAndJumpHoldTheDogForTheirTime()
	{
		Play();
		EngineHost.Step();
		Transform dog = Dog.transform;
		Stick.position = new Vector2(0f, 1f);
		Animator animator = Dog.GetComponent<Animator>();
		// With the stick held forward, the attack keeps the dog in place through 1.1 s; by 1.3 s
		// it has moved.
		Dog.MeleeAttack();
		Assert.True(animator.GetBool("IsAttack"));
		EngineHost.Run(1.1f);
		Assert.Equal(0f, dog.position.z);
		EngineHost.Run(0.2f);
		Assert.True(dog.position.z > 0f);

		// Grab, DropBag and DefuseBomb each hold the dog through 2.7 s and release it by 2.9 s; z
		// is read afresh each round because the dog moves between them.
		foreach (Action action in new Action[] { Dog.Grab, Dog.DropBag, Dog.DefuseBomb })
		{
			float z = dog.position.z;
			action();
			EngineHost.Run(2.7f);
			Assert.Equal(z, dog.position.z);
			EngineHost.Run(0.2f);
			Assert.True(dog.position.z > z);
		}

		// Stick centred so only the jump acts: 0.3 s in, the body collider is raised above 1.2
		// with gravity off; by 1.3 s it is back at 0.5 with gravity on and the dog idle, and an
		// attack is accepted again.
		Stick.position = new Vector2(0f, 0f);
		BoxCollider body = Dog.GetComponent<BoxCollider>();
		Dog.StartCoroutine(Dog.Jump());
		EngineHost.Run(0.3f);
		Assert.True(body.center.y > 1.2f && Variables.isPlayerJump);
		Assert.False(Dog.GetComponent<Rigidbody>().useGravity);
		EngineHost.Run(1f);
		Assert.Equal(0.5f, body.center.y);
		Assert.True(Dog.GetComponent<Rigidbody>().useGravity);
		Assert.False(Variables.isPlayerJump);
		Assert.True(animator.GetBool("IsIdle"));
		Dog.MeleeAttack();
		Assert.True(animator.GetBool("IsAttack") && !animator.GetBool("IsIdle"));
	}

	[Fact]
	public void BagIsCarriedToTheDropAreaAndBombIsDefused()
	{
		ChallengeManager challenges = Play();
		// The controllers go on the two location-1 quest prefabs before the frame, so the quest
		// objects spawned from them carry these scripts.
		Resources.Load<GameObject>("Quests/Quest1_0").AddComponent<BagController>();
		Resources.Load<GameObject>("Quests/Quest1_1").AddComponent<BombController>();
		EngineHost.Step();
		Collider dog = Dog.GetComponent<BoxCollider>();
		challenges.HideChallenges();
		// Location 1 is at its first quest, so the bag is spawned and not the bomb.
		challenges.StartLocationChallenge(1);
		GameObject bag = GameObject.Find("Quest1_0(Clone)");

		// AttachWithMouth leaves pickedItem null until the bag has been touched by the dog's
		// collider; after the touch it picks the bag up.
		Dog.AttachWithMouth();
		Assert.Null(Variables.pickedItem);
		bag.SendMessage("OnTriggerEnter", dog);
		Dog.AttachWithMouth();
		Assert.Same(bag, Variables.pickedItem);
		// While carried, the bag moves with the dog and sits exactly at its mouth.
		Stick.position = new Vector2(0f, 1f);
		EngineHost.Run(1f);
		Assert.True(bag.transform.position.z > 0.05f);
		Assert.Equal(Dog.mouth.position, bag.transform.position);
		// DropAtTarget does nothing before the bag has touched the Target-tagged drop area. After
		// that it unparents the bag, completes the quest so currentChallenge2 becomes 1, and shows
		// the quest-complete object.
		Dog.DropAtTarget();
		Assert.Same(bag, Variables.pickedItem);
		bag.SendMessage("OnTriggerEnter", Touch("DropArea", "Target"));
		Dog.DropAtTarget();
		Assert.Null(Variables.pickedItem);
		Assert.Null(bag.transform.parent);
		Assert.Equal(1, UserPrefs.currentChallenge2);
		Assert.NotNull(GameObject.FindWithTag("QuestComplete"));

		// Clearing and restarting location 1 now spawns its second quest, the bomb.
		challenges.DestroyQuestPrefabs();
		challenges.HideChallenges();
		challenges.StartLocationChallenge(1);
		GameObject bomb = GameObject.Find("Quest1_1(Clone)");
		// As with the bag, defusing needs the dog's touch first; completing this second quest
		// turns on random order for location 1 and clears isBombArea.
		Dog.DefuseWithMouth();
		Assert.False(UserPrefs.randomizeLocationChallenge[1]);
		bomb.SendMessage("OnTriggerEnter", dog);
		Dog.DefuseWithMouth();
		Assert.True(UserPrefs.randomizeLocationChallenge[1]);
		Assert.False(Variables.isBombArea);
	}

	/// <summary>
	/// Builds a thief under parent at (x, 0, 0) with four waypoints at (x + i, 0, 1 + i), each a
	/// BoxCollider object a test can pass to OnTriggerEnter; the first waypoint is exactly 1 away
	/// from the start.
	/// </summary>
	static ThiefController Thief(string name, GameObject parent, float x)
	{
		GameObject thief = Make(name, "Quest", parent);
		thief.AddComponent<Animator>();
		thief.AddComponent<Rigidbody>();
		thief.transform.position = new Vector3(x, 0f, 0f);
		ThiefController controller = thief.AddComponent<ThiefController>();
		controller.wayPoints = new Transform[4];
		for (int i = 0; i < 4; i++)
			(controller.wayPoints[i] = Touch("WayPoint", "Untagged").transform).position = new Vector3(x + i, 0f, 1f + i);
		return controller;
	}

	[Fact]
	public void ThievesRunTheirWaypointsUntilTheyEscapeOrTheDogComes()
	{
		ChallengeManager challenges = Play();
		EngineHost.Step();
		ThiefController[] thieves = { Thief("BombCriminal", null, 10f), Thief("RunCriminal", null, 20f), Thief("IllegalCriminal", null, 30f), Thief("Passer", null, 40f) };
		EngineHost.Run(1f);
		// Starting 1 from waypoint 0, a thief still more than 0.9999 away has not closed in: only
		// Passer stays put, while the three criminals head for it.
		foreach (ThiefController thief in thieves)
			Assert.Equal(thief.name == "Passer", Vector3.Distance(thief.transform.position, thief.wayPoints[0].position) > 0.9999f);
		// BombCriminal sets IsBombRun, while the other two criminals set IsLocomotion.
		Assert.True(thieves[0].GetComponent<Animator>().GetBool("IsBombRun"));
		Assert.True(thieves[1].GetComponent<Animator>().GetBool("IsLocomotion") && thieves[2].GetComponent<Animator>().GetBool("IsLocomotion"));

		ThiefController runner = thieves[1];
		// Touching waypoint 1 while heading for 0 does not advance the index; touching 0 and then
		// 1 moves wayPointIndex to 2.
		runner.gameObject.SendMessage("OnTriggerEnter", runner.wayPoints[1].GetComponent<Collider>());
		Assert.Equal(0, runner.wayPointIndex);
		runner.gameObject.SendMessage("OnTriggerEnter", runner.wayPoints[0].GetComponent<Collider>());
		runner.gameObject.SendMessage("OnTriggerEnter", runner.wayPoints[1].GetComponent<Collider>());
		Assert.Equal(2, runner.wayPointIndex);
		// With a location-0 quest running, touching waypoint 2 stops the runner: it idles,
		// isThiefEscaped is set, the quest-complete object shows, and currentChallenge1 stays 0.
		challenges.HideChallenges();
		challenges.StartLocationChallenge(0);
		runner.gameObject.SendMessage("OnTriggerEnter", runner.wayPoints[2].GetComponent<Collider>());
		Vector3 stopped = runner.transform.position;
		EngineHost.Run(0.5f);
		Assert.Equal(stopped, runner.transform.position);
		Assert.True(runner.GetComponent<Animator>().GetBool("IsIdle") && Variables.isThiefEscaped);
		Assert.NotNull(GameObject.FindWithTag("QuestComplete"));
		Assert.Equal(0, UserPrefs.currentChallenge1);

		ThiefController passer = thieves[3];
		// Once the dog touches it, the Passer moves off along x, past 40.015 within 1 s.
		passer.gameObject.SendMessage("OnTriggerEnter", Dog.GetComponent<Collider>());
		EngineHost.Run(1f);
		Assert.True(passer.transform.position.x > 40.015f);
	}

	[Fact]
	public void JumpAttackCatchesTheThiefAndThePoliceArrestHim()
	{
		ChallengeManager challenges = Play();
		// The police prefab gets the components its controller needs. The template thief sits
		// under the RunCriminal prefab, and quest1Area points location 0's quest at it.
		GameObject police = Prefab("NPC/PoliceManSpawn");
		police.AddComponent<Animator>();
		police.AddComponent<Rigidbody>();
		police.AddComponent<PoliceManController>();
		GameObject prefab = Prefab("Quests/RunCriminal");
		ThiefController template = Thief("RunCriminal", prefab, 0f);
		template.gameObject.AddComponent<ChallengeExecutionManager>();
		challenges.quest1Area = new[] { template.gameObject };
		EngineHost.Step();
		challenges.HideChallenges();
		challenges.StartLocationChallenge(0);
		EngineHost.Step();
		ThiefController thief = UnityEngine.Object.FindObjectOfType<ThiefController>();
		Animator animator = thief.GetComponent<Animator>();
		// The attack needs the dog to have touched the thief, so a collider is added for that
		// touch.
		Dog.gameObject.SendMessage("OnTriggerEnter", thief.gameObject.AddComponent<BoxCollider>());

		// Jump-attack reach: a thief at z 0.03 is not knocked down, one at z 0.02 is, and a
		// policeman then stands at z 0.1.
		thief.transform.position = new Vector3(0f, 0f, 0.03f);
		Dog.GetComponent<PlayerAnimationEventController>().onJumpAttack();
		Assert.False(animator.GetBool("IsFallDown"));
		thief.transform.position = new Vector3(0f, 0f, 0.02f);
		Dog.GetComponent<PlayerAnimationEventController>().onJumpAttack();
		Assert.True(animator.GetBool("IsFallDown"));
		Transform policeman = UnityEngine.Object.FindObjectOfType<PoliceManController>().transform;
		Assert.Equal(0.1f, policeman.position.z, 4);

		// The fallen thief's gravity stays off through 2.4 s and is back on by 2.6 s, with the
		// policeman within 0.035 of it; the quest is credited between 6.9 s and 7.1 s after the
		// attack.
		EngineHost.Run(2.4f);
		Assert.False(thief.GetComponent<Rigidbody>().useGravity);
		EngineHost.Run(0.2f);
		Assert.True(thief.GetComponent<Rigidbody>().useGravity);
		Assert.True(Vector3.Distance(policeman.position, thief.transform.position) < 0.035f);
		EngineHost.Run(4.3f);
		Assert.Equal(0, UserPrefs.currentChallenge1);
		EngineHost.Run(0.2f);
		Assert.Equal(1, UserPrefs.currentChallenge1);
		Assert.NotNull(GameObject.FindWithTag("QuestComplete"));
	}

	[Fact]
	public void TutorialThiefLeadsTheLastStepsOnItsTimers()
	{
		// Built without Play, so the tutorial flag is not set and the tutorial runs; steps 0 and 1
		// are passed by hand before the thief is touched.
		ChallengeManager challenges = Gameplay();
		GameObject thief = TutorialThief();
		EngineHost.Run(2f);
		challenges.UpdateTutorial(0);
		challenges.UpdateTutorial(1);
		// 0.8 s after the dog touches the thief, the tutorial is at step 3, an AttackCallout
		// object exists and the Tutorial:AttackNow design event has been sent.
		thief.SendMessage("OnTriggerEnter", Dog.GetComponent<Collider>());
		EngineHost.Run(0.8f);
		Assert.Equal(3, Variables.selectedTutorialID);
		Assert.True(GameObject.Find("AttackCallout") != null);
		Assert.Contains("Tutorial:AttackNow", GameAnalytics.DesignEvents);

		// A jump attack within reach moves to step 4 within 1.1 s and removes the callout. Step 5
		// follows within 6 s more, and isTutorialFinished is set only in the 4 s after that.
		thief.transform.position = new Vector3(0f, 0f, 0.01f);
		Dog.gameObject.SendMessage("OnTriggerEnter", thief.AddComponent<BoxCollider>());
		Dog.GetComponent<PlayerAnimationEventController>().onJumpAttack();
		EngineHost.Run(1.1f);
		Assert.Equal(4, Variables.selectedTutorialID);
		Assert.Null(GameObject.Find("AttackCallout"));
		EngineHost.Run(6f);
		Assert.Equal(5, Variables.selectedTutorialID);
		Assert.False(UserPrefs.isTutorialFinished);
		EngineHost.Run(4f);
		Assert.True(UserPrefs.isTutorialFinished);
	}

	/// <summary>
	/// Builds a car with a Rigidbody, a Route object whose children are waypoints at the given
	/// points, four WheelColliders and four gear ratios; all four visual wheel fields share one
	/// Wheel transform, since the test reads only the colliders.
	/// </summary>
	static TraficController Car(string tag, Vector3 position, params Vector3[] route)
	{
		GameObject car = Make("Car", tag);
		car.AddComponent<Rigidbody>();
		car.transform.position = position;
		GameObject container = Make("Route");
		foreach (Vector3 point in route)
			Make("WayPoint", parent: container).transform.position = point;
		TraficController controller = car.AddComponent<TraficController>();
		controller.FrontLeftWheel = Make<WheelCollider>("FL", parent: car);
		controller.FrontRightWheel = Make<WheelCollider>("FR", parent: car);
		controller.RearLeftWheel = Make<WheelCollider>("RL", parent: car);
		controller.RearRightWheel = Make<WheelCollider>("RR", parent: car);
		controller.FrontLeft = controller.FrontRight = controller.RearLeft = controller.RearRight = Make("Wheel", parent: car).transform;
		controller.GearRatio = new[] { 4f, 3f, 2f, 1f };
		controller.waypointContainer = container;
		return controller;
	}

	[Fact]
	public void CarSteersTowardItsWaypointShiftsGearsAndLoopsItsRoute()
	{
		// The first waypoint (10, 0, 200) lies 200.25 from the origin, so 200/200.25 and 10/200.25
		// are its forward and sideways shares. The expected torque is 150 × (0.99875 − 1.25 ×
		// 0.04994) ≈ 140.45, and the steer angle is positive, toward positive x.
		TraficController car = Car("Untagged", Vector3.zero, new Vector3(10f, 0f, 200f), new Vector3(-1000f, 0f, 0f));
		EngineHost.Step();
		Assert.True(car.FrontLeftWheel.steerAngle > 0f);
		Assert.Equal(150f * (200f / 200.25f - 1.25f * 10f / 200.25f), car.RearLeftWheel.motorTorque, 2);
		// On the next frame the front wheels read -18.75. After the car is moved to (-900, 0, 0)
		// and two more frames pass, the steer angle is positive again.
		EngineHost.Step();
		Assert.Equal(-18.75f, car.FrontRightWheel.steerAngle, 3);
		car.transform.position = new Vector3(-900f, 0f, 0f);
		EngineHost.Step();
		EngineHost.Step();
		Assert.True(car.FrontLeftWheel.steerAngle > 0f);

		// Front-wheel rpm picks the gear: 1000 rpm gives gear 2 and 300 rpm gives gear 0.
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 1000f;
		EngineHost.Step();
		Assert.Equal(2, car.CurrentGear);
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 300f;
		EngineHost.Step();
		Assert.Equal(0, car.CurrentGear);
	}

	[Fact]
	public void FleeingCarIsCaughtNearTheDogElseFreezesAndWaitStopsCars()
	{
		ChallengeManager challenges = Play();
		EngineHost.Step();
		// The game is put in its GAMEPLAY state and a location-0 quest is started before the
		// Thief-tagged cars appear.
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
		challenges.HideChallenges();
		challenges.StartLocationChallenge(0);
		TraficController car = Car("Thief", new Vector3(0f, 0f, 20f), new Vector3(0f, 0f, 100f));
		car.gameObject.AddComponent<ChallengeExecutionManager>();
		// A Thief car starting at z 20, carrying ChallengeExecutionManager, is caught on its first
		// frame: currentChallenge1 goes to 1 and its Rigidbody stays non-kinematic.
		EngineHost.Step();
		Assert.Equal(1, UserPrefs.currentChallenge1);
		Assert.False(car.GetComponent<Rigidbody>().isKinematic);
		UnityEngine.Object.Destroy(car.gameObject);
		EngineHost.Step();

		// A Thief car at z 100 is not caught and turns kinematic instead; it has no
		// ChallengeExecutionManager, and running on must still log no error.
		car = Car("Thief", new Vector3(0f, 0f, 100f), new Vector3(0f, 0f, 150f));
		EngineHost.Step();
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Assert.DoesNotContain("Error", Logged(() => EngineHost.Run(0.1f)));

		// An ordinary car moving at 5 that touches a Wait-tagged trigger stops at once: kinematic,
		// with zero velocity.
		car = Car("Untagged", Vector3.zero, new Vector3(0f, 0f, 1000f));
		car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 5f);
		car.gameObject.SendMessage("OnTriggerEnter", Touch("Crossing", "Wait"));
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void EffectsRemoveStopAndSpinThemselves()
	{
		// Both one-shot systems last 1.5 s and do not loop. One sits on the prefab itself with
		// DestroyParticles; the other sits on a prefab's child with DestroyChildParticles.
		GameObject sparksPrefab = Prefab("Sparks"), burstPrefab = Prefab("Burst");
		sparksPrefab.AddComponent<DestroyParticles>();
		Make<DestroyChildParticles>("Child", parent: burstPrefab);
		foreach (GameObject oneShot in new[] { sparksPrefab, burstPrefab.transform.GetChild(0).gameObject })
		{
			ParticleSystem.MainModule main = oneShot.AddComponent<ParticleSystem>().main;
			main.loop = false;
			main.duration = 1.5f;
		}
		// Time moves 1 s on before cloning, so the clones are checked against their own age: still
		// present 1 s after cloning, gone by 1.6 s.
		EngineHost.Run(1f);
		GameObject sparks = UnityEngine.Object.Instantiate(sparksPrefab), burst = UnityEngine.Object.Instantiate(burstPrefab);
		ParticleSystem success = Make<ParticleSystem>("Success");
		success.gameObject.AddComponent<StopParticles>();
		Transform spin = Make<RotateEffect>("Spin").transform, mark = Make<ExclamationMarkController>("Mark").transform;
		Renderer text = Make<Renderer>("Text");
		text.material.color = new Color(1f, 0f, 0f, 1f);
		text.gameObject.AddComponent<fadeOutText>();

		EngineHost.Run(1f);
		Assert.True(sparks != null && burst != null);
		// After 1 s the spin has turned 60° about z, in either direction, and the mark has turned
		// 20° about y.
		Assert.Contains(Math.Round(spin.eulerAngles.z), new double[] { 60, 300 });
		Assert.Equal(20f, mark.eulerAngles.y, 2);
		// The text is set to blue after the first second; 0.6 s later its red channel is back at
		// 1.
		text.material.color = new Color(0f, 0f, 1f, 1f);
		EngineHost.Run(0.6f);
		Assert.True(sparks == null && burst == null);
		Assert.Equal(1f, text.material.color.r);
		// StopParticles leaves the success system alive at 1.6 s and stopped by 3.6 s.
		Assert.True(success.IsAlive());
		EngineHost.Run(2f);
		Assert.False(success.IsAlive());
	}

	[Fact]
	public void OnScreenButtonPrintsOnlyWhenClickedAndArrowtesterCallsNothing()
	{
		Make<Listener>("Listener");
		Make<Arrowtester>("Arrowtester");
		// A click at (600, 600) prints nothing, and Arrowtester logs neither Sum nor Subtract; a
		// click at (100, 100) prints the button message exactly once.
		EngineHost.ClickGui(new Vector2(600f, 600f));
		string log = Logged(() => EngineHost.Run(0.1f));
		Assert.DoesNotContain("You clicked", log);
		Assert.DoesNotContain("Sum", log);
		Assert.DoesNotContain("Subtract", log);
		EngineHost.ClickGui(new Vector2(100f, 100f));
		Assert.Single(Logged(() => EngineHost.Run(0.1f)).Split('\n'), line => line.Contains("You clicked the button!"));
	}
}
