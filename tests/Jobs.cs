/*
 * Plays the game through the same typed lines as the console start, then checks the returned
 * screen, the console log and game state. The constructor routes console output into a log and
 * wipes saved progress before Begin. Each test thus starts from empty PlayerPrefs and a fresh
 * scene 0. Play feeds lines to Do and returns only the screen after the last one, while Printed
 * counts exact log lines such as sounds, ads and repairs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, each from a fresh game, played by the start's typed lines.
public class Jobs
{
	readonly System.IO.StringWriter log = new System.IO.StringWriter();

	public Jobs()
	{
		System.Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		Scenes.Begin();
	}

	static string Play(params string[] lines)
	{
		foreach (var line in lines)
			Scenes.Do(line);
		return Scenes.Screen();
	}

	/// <summary>
	/// Counts whole log lines equal to the text, so "Play menu music" would not match "Play menu
	/// music, looping".
	/// </summary>
	int Printed(string line) => log.ToString().Split('\n').Count(l => l == line);

	static Transform Car => GameObject.FindGameObjectWithTag("Player").transform;

	static GameController Race => GameObject.Find("Controller").GetComponent<GameController>();

	/// <summary>
	/// The countdown reaches GO after five seconds of race time, so StartRace leaves the race
	/// running.
	/// </summary>
	static void StartRace() => Play("UIManager.OnPlayClick", "UIManager.OnCarSelection 0", "UIManager.OnEnvironmentSelection 0", "wait 5");

	[Fact]
	public void FirstStart()
	{
		Assert.Equal(1, Printed("Play menu music, looping"));
		// Buying car 2 costs 250 of the 300 starting cash. Begin keeps saved prefs, so after the
		// restart the cash still reads 50 and the bought car's price is no longer listed.
		Play("UIManager.OnCarSelection 1");
		Scenes.Begin();
		Assert.Equal("[MainMenu, CarSelectionMenu] CarSelectionCashText: 50, Car_3 price: 1000", Play("UIManager.OnPlayClick"));
		Assert.Equal("[MainMenu, EnvironmentSelectionMenu] EnvironmentSelectionCashText: 50, Env_2 price: 250, Env_3 price: 1000", Play("UIManager.OnCarSelection 0"));
	}

	[Fact]
	public void CarSelection()
	{
		Assert.EndsWith("300, Car_2 price: 250, Car_3 price: 1000", Play("UIManager.OnPlayClick"));
		Assert.EndsWith("50, Car_3 price: 1000", Play("UIManager.OnCarSelection 1"));
		Assert.Contains("AdvertMenu", Play("UIManager.OnCarSelection 2"));
		Assert.StartsWith("[MainMenu, CarSelectionMenu]", Play("UIManager.AdvertCloseButton"));
		Assert.StartsWith("[MainMenu, EnvironmentSelectionMenu]", Play("UIManager.OnCarSelection 1"));
		Assert.Equal("[MainMenu]", Play("UIManager.EnvironmentSelectionCloseButton", "UIManager.OnPlayClick", "UIManager.CarSelectionCloseButton"));
		Assert.StartsWith("[Env_1, SteerController, Reverse] Score: SCORE : 0 | Car_2 at", Play("UIManager.OnEnvironmentSelection 0"));
	}

	[Fact]
	public void EnvironmentSelection()
	{
		Assert.EndsWith("50, Env_3 price: 1000", Play("UIManager.OnPlayClick", "UIManager.OnCarSelection 0", "UIManager.OnEnvironmentSelection 1"));
		Assert.Contains("AdvertMenu", Play("UIManager.OnEnvironmentSelection 2"));
		UIManager.Instance.OnEnvironmentSelection(1);
		// Called directly with no frame afterwards, so the loading screen is still up. The 0.1 s
		// wait that follows brings the race scene in.
		Assert.True(UIManager.Instance._Loading.activeInHierarchy);
		Assert.Contains("Env_2, SteerController, Reverse]", Play("wait 0.1"));
		Assert.Equal(1, Printed("Stop menu music"));
		Assert.Equal(3, Printed("Interstitial shown"));
	}

	[Theory]
	[InlineData(1, "SteerController", 0f)]
	[InlineData(2, "GyroController", -0.3f)]
	public void Settings(int choice, string shown, float steer)
	{
		Assert.Equal("[MainMenu, SettingScreen]", Play("UIManager.OnSettingsClick"));
		Assert.Equal("[MainMenu]", Play("UIManager.OnSettingsSelection " + choice));
		// A tilt of -0.6 gives steerValue -0.3 with the gyro control and 0 with the steering
		// wheel, per the two data rows.
		Assert.StartsWith("[Env_1, " + shown + ", Reverse]", Play("UIManager.OnEnvironmentSelection 0", "tilt -0.6", "wait 0.1"));
		Assert.Equal(steer, InputController.Controller.steerValue);
	}

	[Fact]
	public void RaceStart()
	{
		Play("UIManager.OnEnvironmentSelection 0");
		Assert.False(UIManager.Instance._Loading.activeInHierarchy);
		// The countdown shows 3 after 2 s and steps once a second to GO at 5 s, with three beeps
		// and one go sound.
		Assert.Contains("Timer: 3,", Play("wait 2"));
		Assert.Contains("Timer: 2,", Play("wait 1"));
		Assert.Contains("Timer: 1,", Play("wait 1"));
		Assert.False(Race.isGameRunning);
		Assert.Contains("Timer: GO!,", Play("wait 1"));
		Assert.True(Race.isGameRunning);
		Assert.Equal(3, Printed("Play beep"));
		Assert.Equal(1, Printed("Play go"));
	}

	[Fact]
	public void Driving()
	{
		StartRace();
		var screen = Play("InputController.OnSteerRightPress", "wait 1", "InputController.OnSteerRightUp");
		var z = Car.position.z;
		Assert.True(Car.position.x > 0 && z > -222);
		// The score is the distance from the start at z = -222, divided by 5 and truncated; e.g. z
		// = -200 gives 4.
		Assert.Contains("SCORE : " + (int)((z + 222) / 5), screen);
		Play("InputController.OnHandbrakePress", "wait 1");
		// With the handbrake held, a further second leaves z unchanged.
		Assert.Equal(z, Car.position.z);
		Play("toggle Reverse", "InputController.OnHandbrakeUp", "InputController.OnForwardPress");
		Assert.Equal(1, InputController.Controller.reverse);
	}

	[Fact]
	public void PauseAndResume()
	{
		StartRace();
		// A pause sets timeScale to 0, so waited frames have zero deltaTime and the car stays put.
		// After resume it moves again.
		Assert.StartsWith("[PauseMenu,", Play("VehicleManager.OnPauseClick", "wait 1"));
		var z = Car.position.z;
		Assert.StartsWith("[Env_1,", Play("UIManager.OnResumeClick", "wait 1"));
		Assert.True(Car.position.z > z);
	}

	[Fact]
	public void Crash()
	{
		StartRace();
		Assert.StartsWith("[ResurrectMenu,", Play("wait 1", "UIManager.ShowResurrectMenu"));
		var z = Car.position.z;
		Play("wait 1");
		Assert.Equal(z, Car.position.z);
	}

	[Fact]
	public void Resurrect()
	{
		StartRace();
		Play("InputController.OnSteerRightPress", "wait 1", "InputController.OnSteerRightUp", "UIManager.ShowResurrectMenu");
		// The rotation is set by hand so the checks below show the video reward resetting it to
		// identity along with x.
		Car.rotation = new Quaternion { x = 1 };
		Assert.StartsWith("[Env_1,", Play("UIManager.OnShowVideo"));
		Assert.Equal(0, Car.position.x);
		Assert.Equal(Quaternion.identity, Car.rotation);
		Assert.Equal(1, Printed("Car_1 repaired"));
		Assert.True(Race.isGameRunning);
	}

	[Fact]
	public void GameOver()
	{
		StartRace();
		Play("wait 2");
		var score = UIManager.Instance.score;
		Assert.StartsWith("[GameOverMenu,", Play("UIManager.ShowResurrectMenu", "UIManager.OnGameOverClick"));
		// Game over adds the race score to the 300 starting cash.
		Assert.Equal(300 + score, PlayerPrefs.GetInt("_Cash"));
		Assert.Equal(2, Printed("Interstitial shown"));
	}

	[Fact]
	public void MainMenu()
	{
		StartRace();
		Assert.Equal("[MainMenu]", Play("VehicleManager.OnPauseClick", "UIManager.OnMainMenuClick"));
		Assert.Equal(1, Time.timeScale);
		// Returning to the menu restores timeScale after the pause and plays the menu music a
		// second time.
		Assert.Equal(2, Printed("Play menu music, looping"));
	}

	[Fact]
	public void Adverts()
	{
		Play("UIManager.OnPlayClick", "UIManager.OnCarSelection 2");
		Assert.Contains("AdvertCashText: 300", Play("UIManager.OnAdvertMoreClick", "UIManager.OnGiftClick"));
		Assert.Equal(1, Printed("Ad video shown"));
		Assert.Equal(1, Printed("Ad rewardedVideo shown"));
		Assert.DoesNotContain("AdvertMenu", Play("UIManager.AdvertCloseButton"));
	}

	[Fact]
	public void RateUsAndFreeGames()
	{
		Play("UIManager.OnRateUSClick", "UIManager.OnFreeGames");
		// Both taps open the same store address.
		Assert.Equal(2, Printed("Open market://dev?id=belmeRio"));
	}
}
