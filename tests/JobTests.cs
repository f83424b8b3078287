/*
 * Plays the game through Program.Command and Host frames, reading results from the last frame's
 * GUI.drawn, from Host.objects and from the prefs file. Every engine value is static, so the
 * constructor resets it before each test: a fresh temp prefs file, time scale, volume, played
 * sounds, quit and the scene builder. Dispose deletes that file. Start, Click and Label wrap
 * loading, clicking on a drawn element and reading a shown value. Drive steers the player around
 * traffic, while Crash steers into it to end a race.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/DESIGN.md, through the scenes that example/ builds and the typed
/// commands of its host, then the rules the jobs rest on. The stand-in's state is global.
/// </summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// GetTempFileName creates an empty file, which PlayerPrefs reads as holding no keys, so the
	/// highscore starts at its default.
	/// </summary>
	string prefs = Path.GetTempFileName();

	public JobTests()
	{
		// A new path makes PlayerPrefs reload on its next use, so no value stays over from another
		// test.
		PlayerPrefs.path = prefs;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		AudioSource.played.Clear();
		Host.quit = false;
		Host.buildLevel = Scenes.Build;
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}

	static void Start(int level)
	{
		Host.Load(level);
		// One frame after loading, so Start and OnGUI have run and Label and Click have something
		// to read.
		Host.Frame();
	}

	static void Run(string command)
	{
		Assert.True(Program.Command(command));
	}

	static void Click(string kind, string text, int skip = 0)
	{
		// Clicks the centre of the skip-th element of that kind and text drawn in the last frame;
		// ElementAt throws if there are too few. A Rect of (100, 500, 200, 80) is clicked at 200
		// 540.
		Rect r = GUI.drawn.Where(e => e.kind == kind && e.text == text).ElementAt(skip).rect;
		Run("click " + (r.x + r.width / 2) + " " + (r.y + r.height / 2));
	}

	/// <summary>The text of the label drawn after the caption, or null.</summary>
	static string Label(string caption)
	{
		int i = GUI.drawn.FindIndex(e => e.kind == "Label" && e.text == caption);
		// Takes the value to be the element drawn right after its caption label.
		return i < 0 ? null : GUI.drawn[i + 1].text;
	}

	static GameController Game => GameObject.Find("GameController").GetComponent<GameController>();
	static Vector3 Player => GameObject.Find("playerCar").transform.position;
	/// <summary>
	/// Matches the "enemyCar(Clone)" copies; the enemy prefab is not in Host.objects.
	/// </summary>
	static List<GameObject> Enemies => Host.objects.Where(o => o.name.Contains("enemy")).ToList();

	static bool Near(float x, float from, float to)
	{
		// True if any enemy sits exactly at lane x, from `from` to `to` units above the player.
		// With the player at y -208, an enemy at -128 gives 80, inside 0 to 112.
		return Enemies.Any(e => e.transform.position.x == x && e.transform.position.y - Player.y >= from && e.transform.position.y - Player.y <= to);
	}

	/// <summary>Drives for a number of frames, steering out of the lane of any car ahead.</summary>
	static void Drive(int frames, Func<bool> until = null)
	{
		// Stops early once until returns true, but the race must still be playing afterwards.
		for (int i = 0; i < frames && until?.Invoke() != true; i++)
		{
			float x = Player.x;
			// Leaves the lane when a car is within 112 ahead. It goes left unless already at -104
			// or the left lane holds a car from 48 behind to 64 ahead, otherwise right unless
			// already at -8.
			if (Near(x, 0, 112) && x > -104 && !Near(x - 48, -48, 64))
				Run("key LeftArrow");
			else if (Near(x, 0, 112) && x < -8 && !Near(x + 48, -48, 64))
				Run("key RightArrow");
			else
				Host.Frame();
		}
		Assert.Equal(GameController.GameState.Playing, Game.gameState);
	}

	/// <summary>Steers into the lane of the next car ahead until the race ends.</summary>
	static void Crash()
	{
		// Steers into the lane of the nearest car above the player, for up to 1200 frames.
		for (int i = 0; i < 1200 && Game.gameState != GameController.GameState.GameOver; i++)
		{
			GameObject next = Enemies.Where(e => e.transform.position.y > Player.y).OrderBy(e => e.transform.position.y).FirstOrDefault();
			if (next != null && next.transform.position.x != Player.x)
				Run(next.transform.position.x < Player.x ? "key LeftArrow" : "key RightArrow");
			else
				Host.Frame();
		}
		// One more frame, so that GUI.drawn holds a frame drawn in the game-over state.
		Host.Frame();
		Assert.Contains(GUI.drawn, e => e.text == "Game Over");
	}

	[Fact]
	public void J01_MenuSpawnsACarEachSecondAndRemovesItAfterFive()
	{
		Start(0);
		GameObject first = Assert.Single(Host.objects, o => o.name == "menuCar(Clone)");
		Assert.InRange(first.transform.position.x, -120, 7);
		Assert.Equal(272, first.transform.position.y);
		// 5.1 seconds is 306 frames, enough for the first copy to be removed while five copies
		// remain.
		Run("wait 5.1");
		Assert.DoesNotContain(first, Host.objects);
		Assert.Equal(5, Host.objects.Count(o => o.name == "menuCar(Clone)"));
	}

	[Fact]
	public void J02_MenuPlayOpensTheRaceQuitAndEscapeQuit()
	{
		Start(0);
		// The menu's two buttons have empty text; skip 1 picks the second one, which quits.
		Click("Button", "");
		Assert.NotNull(GameObject.Find("GameController"));
		Start(0);
		Click("Button", "", 1);
		Assert.True(Host.quit);
		Host.quit = false;
		Start(0);
		Run("key Escape");
		Assert.True(Host.quit);
	}

	[Fact]
	public void J03_RaceStartsPlayingWithHudAndARandomLook()
	{
		Start(1);
		Assert.Equal(GameController.GameState.Playing, Game.gameState);
		Assert.Equal(new[] { "0", "0", "1", "12" }, new[] { "Highscore", "Score", "Level", "Speed" }.Select(Label));
		PlayerCar car = GameObject.Find("playerCar").GetComponent<PlayerCar>();
		Assert.Contains(car.GetComponent<SpriteRenderer>().sprite, car.carSprite);
		Assert.Contains(car.GetComponent<SpriteRenderer>().color, car.carColor);
	}

	[Fact]
	public void J04_KeysMoveOneLaneAPressAndNotWhilePaused()
	{
		Start(1);
		Run("key LeftArrow");
		// One press moves the car one lane, 48 units, from -56 to -104.
		Assert.Equal(-104, Player.x);
		// Holding RightArrow for 12 frames still moves it only one lane, taken when the key is
		// released.
		Input.held.Add(KeyCode.RightArrow);
		Run("wait 0.2");
		Input.held.Clear();
		Host.Frame();
		Assert.Equal(-56, Player.x);
		Run("key Escape");
		Run("key LeftArrow");
		Assert.Equal(-56, Player.x);
	}

	[Fact]
	public void J05_TouchZonesMoveOneLane()
	{
		Start(1);
		// x 100 lies in the left touch zone and x 650 in the right, on the 800 by 600 screen.
		Run("click 100 540");
		Assert.Equal(-104, Player.x);
		Run("click 650 540");
		Assert.Equal(-56, Player.x);
	}

	[Fact]
	public void J06_TrafficSpawnsAtTheTopAndMovesDownATileAtATime()
	{
		Start(1);
		DrivenDistance distance = GameObject.Find("distance").GetComponent<DrivenDistance>();
		while (Enemies.Count == 0)
			Host.Frame();
		GameObject car = Enemies[0];
		Assert.Equal(8, distance.GetDrivenDistance());
		Assert.Contains((int)car.transform.position.x, Game.spawnPositionX);
		Assert.Equal(272, car.transform.position.y);
		Assert.Same(GameObject.Find("gameObjects").transform, car.transform.parent);
		Host.Frame();
		Assert.Contains(car.GetComponent<SpriteRenderer>().sprite, car.GetComponent<EnemyCar>().carSprite);
		while (car.transform.position.y == 272)
			Host.Frame();
		Assert.Equal(256, car.transform.position.y);
	}

	[Fact]
	public void J07_APassedCarIsRemovedAndScores()
	{
		Start(1);
		Drive(600, () => Enemies.Count > 0);
		GameObject car = Enemies[0];
		Drive(600, () => Label("Score") == "10");
		Assert.DoesNotContain(car, Host.objects);
		Assert.Equal("scored at volume 1", Assert.Single(AudioSource.played));
	}

	[Fact]
	public void J08_LevelAndSpeedRiseEveryThirtySecondsOfPlay()
	{
		Start(1);
		// The paused second must not count, so the level only rises once 1770 plus 60 frames of
		// play cross the 30 second mark.
		Run("key Escape");
		Run("wait 1");
		Run("key Escape");
		Drive(1770);
		Assert.Equal("1", Label("Level"));
		Drive(60);
		Assert.Equal("2", Label("Level"));
		Assert.Equal("13", Label("Speed"));
	}

	[Fact]
	public void J09_EscapePausesAndResumes()
	{
		Start(1);
		Run("key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(GUI.drawn, e => e.text == "Pause");
		Run("key Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain(GUI.drawn, e => e.text == "Pause");
	}

	[Fact]
	public void J10_SoundToggleMutesAndUnmutes()
	{
		Start(1);
		Run("click 740 410");
		Assert.Equal(0, AudioListener.volume);
		Run("click 740 410");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void J11_CrashEndsTheRaceAndSavesABeatenHighscore()
	{
		Start(1);
		Drive(600, () => Label("Score") == "10");
		Crash();
		Assert.Equal("10", Label("Score"));
		Assert.Equal("10", Label("Highscore"));
		// PlayerPrefs.Save writes one key=value line for each key.
		Assert.Equal("highscore=10", File.ReadAllText(prefs).Trim());
		Start(1);
		Assert.Equal("10", Label("Highscore"));
	}

	[Fact]
	public void J12_AfterGameOverPlayAgainStartsOverAndMainMenuLeaves()
	{
		Start(1);
		Drive(600, () => Label("Score") == "10");
		Crash();
		Run("click 100 540");
		Run("click 100 540");
		Click("Button", "Menu");
		Click("Button", "Play Again");
		Assert.Equal(GameController.GameState.Playing, Game.gameState);
		Assert.Equal("0", Label("Score"));
		Assert.Equal(-56, Player.x);
		Assert.Empty(Enemies);
		Crash();
		Click("Button", "Menu");
		Click("Button", "Main Menu");
		Assert.NotNull(GameObject.Find("menu"));
	}

	[Fact]
	public void J13_RoadLinesScrollDownAndWrapToTheTop()
	{
		Start(1);
		Transform lines = Host.objects.First(o => o.name == "roadLines").transform;
		float last = lines.position.y;
		for (int i = 0; i < 600 && lines.position.y <= last; i++)
		{
			last = lines.position.y;
			Drive(1);
		}
		// The lines scroll down to -592 and then wrap up to between 592 and 600.
		Assert.Equal(-592, last);
		Assert.InRange(lines.position.y, 592, 600);
	}

	[Fact]
	public void J14_GuiToolPreviewsAnElementAndGetCodePrintsIt()
	{
		Host.buildLevel = level => Scenes.Gui(new[] { "Button", "4", "2", "3", "10", "Hello" });
		Start(0);
		// The values 4 and 2 are divisors of the 800 by 600 screen, so x = 800/4 = 200 and y =
		// 600/2 = 300, matching sw/4f and sh/2f in the code.
		Assert.Contains(GUI.drawn, e => e.kind == "Button" && e.text == "Hello" && e.rect.x == 200 && e.rect.y == 300);
		Click("Button", "Get Code");
		Assert.Contains(GUI.drawn, e => e.kind == "Window" && e.text == "Code");
		Assert.Equal("if(GUI.Button(new Rect(sw/4f,sh/2f,sw/3f,sh/10f),\"Hello\")) {}", GUI.drawn.Single(e => e.kind == "TextArea").text);
	}

	[Fact]
	public void GuiToolCodeInsideAWindowClosesItsFunction()
	{
		Host.buildLevel = level => Scenes.Gui(new[] { "hSlider", "4", "2", "3", "10", "x", "2", "2", "2", "2" });
		Start(0);
		// The window values "2 2 2 2" place the window at (400, 300) with a size of 400 by 300.
		// The slider is drawn at 400 + 400/4 = 500 and 300 + 300/2 = 450.
		Assert.Contains(GUI.drawn, e => e.kind == "HorizontalSlider" && e.rect.x == 500 && e.rect.y == 450);
		Click("Button", "Get Code");
		string code = GUI.drawn.Single(e => e.kind == "TextArea").text;
		Assert.EndsWith("void window(int winID) {\nfloat sliderValue = GUI.HorizontalSlider(new Rect(ww/4f,wh/2f,ww/3f,wh/10f), sliderValue, 0, 100);\n}", code);
	}

	[Fact]
	public void NextMultipleOfRoundsToNearestHalfDownNegativesTowardZero()
	{
		GameController game = new GameObject("GameController", true).AddComponent<GameController>();
		// For a step of 16: 272 stays 272, 25 gives 32, 24 gives 16, and -25 gives -16.
		Assert.Equal(new[] { 272, 32, 16, -16 }, new[] { 272, 25, 24, -25 }.Select(v => game.nextMultipleOf(v, 16)));
	}

	[Fact]
	public void OneCarSpawnsPerMultipleOfSpawnDistance()
	{
		Start(1);
		DrivenDistance distance = GameObject.Find("distance").GetComponent<DrivenDistance>();
		// At a driven distance of 17, two multiples of the spawn distance, 8 and 16, have passed,
		// so there are two cars.
		while (distance.GetDrivenDistance() < 17)
			Host.Frame();
		Assert.Equal(2, Enemies.Count);
	}

	[Fact]
	public void LaneIsClampedAtBothEnds()
	{
		Start(1);
		Run("key LeftArrow");
		Run("key LeftArrow");
		Assert.Equal(-104, Player.x);
		Run("key RightArrow");
		Run("key RightArrow");
		Run("key RightArrow");
		Assert.Equal(-8, Player.x);
	}

	[Fact]
	public void HighscoreIsSavedOnlyWhenBeaten()
	{
		// A stored highscore of 50 is above anything this crash can score, so the file must stay
		// unchanged.
		File.WriteAllText(prefs, "highscore=50\n");
		Start(1);
		Crash();
		Assert.Equal("50", Label("Highscore"));
		Assert.Equal("highscore=50", File.ReadAllText(prefs).Trim());
	}

	[Fact]
	public void EscapePauseAndThePauseToggleAgree()
	{
		Start(1);
		Run("key Escape");
		// While paused, the toggle at y 450 shows True. Clicking it unpauses, and Escape then
		// pauses again, so the key and the toggle act on the same time scale.
		Assert.Contains(GUI.drawn, e => e.kind == "Toggle" && e.rect.y == 450 && e.text == "True");
		Run("click 740 470");
		Assert.Equal(1, Time.timeScale);
		Run("key Escape");
		Assert.Equal(0, Time.timeScale);
	}
}
