/*
 * Drives the game's scene as a player would, through Host clicks, presses, drags and timed waits,
 * then reads the results from the game's static fields, from components found in the scene and
 * from text printed to the console. Fresh resets the static state that one test can leave behind
 * for the next and reloads the scene. Play builds on it and runs through the ready and go
 * countdown. Hit sets up a motionless couple and shoots straight up into it. Printed captures
 * console output, which is how sounds played and shares sent are checked. The last test runs the
 * assembly as a separate process fed commands on standard input, so that saved settings are read
 * by a real new start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job once, through the example's scene as a player runs it, then the rules under them.</summary>
public class GameTests {
	/// <summary>
	/// Prefix for the three best-score keys; rank 1 to 3 is appended, as in SetBest and Saved.
	/// </summary>
	const string Best = "13903_Best Score";

	/// <summary>
	/// These are looked up again on every access, so after Host.Load reloads the scene they find
	/// the new objects, not ones from an earlier load.
	/// </summary>
	static _GameControl Game { get { return (_GameControl)Object.FindObjectOfType(typeof(_GameControl)); } }
	static _MainGameControl Round { get { return Game.mainGame.GetComponent<_MainGameControl>(); } }
	static _BabyFactory Factory { get { return (_BabyFactory)Object.FindObjectOfType(typeof(_BabyFactory)); } }
	static _Shoot Arrow { get { return _Bow.arrow.GetComponent<_Shoot>(); } }
	static AudioSource Music { get { return BackgroundMusicController.Instance.GetComponent<AudioSource>(); } }
	static AudioSource Effects { get { return EffectMusicController.Instance.GetComponent<AudioSource>(); } }

	/// <summary>What a fresh start has, then the scene loaded on the title screen.</summary>
	static void Fresh() {
		// Static fields survive from test to test. A paused test can leave the time scale at 0,
		// which freezes every scaled-time wait and tween, so it is set back to 1 here.
		Time.timeScale = 1;
		_MainGameControl.leveltime = 60;
		PlayerPrefsController.Instance.bgMusicState = AudioState.turnOn;
		PlayerPrefsController.Instance.soundEffectState = AudioState.turnOn;
		Host.Load();
	}

	static void Play() {
		Fresh();
		Host.Click("StartButton");
		// From the click, 0.5 s of fade plus 2.6 s of ready and go passes before gameStart is
		// true, as StartFadesFromTitleIntoPlayAfterReadyAndGo checks.
		Host.Wait(3.1f);
	}

	static string Printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		// Restoring the writer in finally keeps a failing action from leaving the console
		// redirected for every later test.
		Console.SetOut(printed);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	static void Shoot(float x, float y) {
		// The arrow rests at (0, -260) on the bow, so the press lands on it. Dragging then sets
		// the pull, and releasing fires.
		Host.Press(0, -260);
		Host.Drag(x, y);
		Host.Release();
	}

	/// <summary>
	/// Clears the couples that fall, puts one of the right or wrong sex for the next arrow at (0, 0),
	/// shoots it straight up and stops at the hit.
	/// </summary>
	static _BabyFly Hit(bool rightPair) {
		while (_Bow.arrow == null) Host.Wait(Engine.frameTime);
		// Held in a local because _Bow.arrow moves on to the next arrow.
		_Shoot fired = Arrow;
		foreach (Transform other in Shown(Factory.babys[0].parent.transform)) {
			// Only couples whose collider is still enabled are recycled, so the arrow can hit
			// nothing but the couple spawned below.
			if (other.GetComponent<Collider>().enabled) other.GetComponent<_BabyFly>().Recycle();
		}
		// An arrow with spriteIndex below 5 counts as a girl's. For a girl's arrow, rightPair true
		// picks babys[0]; for a boy's arrow it picks babys[1]. The other prefab is the wrong pair.
		_BabyFly couple = Factory.babys[(fired.spriteIndex < 5) == rightPair ? 0 : 1].Spawn(new Vector3(0, 0, 0));
		// Speed 0 keeps the couple at the origin, so the straight-up shot meets it.
		couple.Speed = 0;
		// Pulling straight down from the bow at (0, -260) fires straight up through (0, 0).
		Shoot(0, -360);
		// Unity's overloaded == makes fired null once the arrow is destroyed. Fifty frames bounds
		// the wait if the arrow never hits.
		for (int frame = 0; frame < 50 && fired != null; frame++) Host.Wait(Engine.frameTime);
		return couple;
	}

	static void SetBest(int first, int second, int third) {
		PlayerPrefs.SetInt(Best + 1, first);
		PlayerPrefs.SetInt(Best + 2, second);
		PlayerPrefs.SetInt(Best + 3, third);
	}

	static int[] Saved() {
		// GetInt gives 0 for a key that was never set.
		return new[] { PlayerPrefs.GetInt(Best + 1), PlayerPrefs.GetInt(Best + 2), PlayerPrefs.GetInt(Best + 3) };
	}

	[Fact]
	public void TitleAtStartPlaysLoginMusicWithTheSoundIcon() {
		Fresh();
		Assert.True(Game.titleScene.activeSelf);
		Assert.Equal("login", Music.clip.name);
		Assert.True(Music.isPlaying);
		Assert.Equal(0.4f, Music.volume);
		Assert.Equal("声音", Game.soundpicture.spriteName);
	}

	[Fact]
	public void StartFadesFromTitleIntoPlayAfterReadyAndGo() {
		Fresh();
		Assert.Contains("plays once UI_comfirm", Printed(() => Host.Click("StartButton")));
		Assert.Equal("bgm_ingame", Music.clip.name);
		Host.Wait(0.5f);
		Assert.False(Game.titleScene.activeSelf);
		Assert.True(Game.mainGame.activeSelf);
		// Compared to one decimal place: the blackboard is fully opaque half a second into the
		// fade.
		Assert.Equal(1, Game.blackbord.GetComponent<tk2dSprite>().color.a, 1);
		Assert.False(_MainGameControl.gameStart);
		// The remaining 2.6 s, making 3.1 s in all, covers the ready voice and the go.
		Assert.Contains("plays once V_ready", Printed(() => Host.Wait(2.6f)));
		Assert.True(_MainGameControl.gameStart);
		Assert.False(Round.ready.activeSelf || Round.go.activeSelf);
		Assert.Equal(0, Game.blackbord.GetComponent<tk2dSprite>().color.a);
	}

	[Fact]
	public void HelpScreenAndBack() {
		Fresh();
		Host.Click("HelpButton");
		Assert.True(Game.helpScene.activeSelf);
		Assert.False(Game.titleScene.activeSelf);
		Host.Click("HelpButtonBack");
		Assert.False(Game.helpScene.activeSelf);
		Assert.True(Game.titleScene.activeSelf);
	}

	[Fact]
	public void SoundSwitchTurnsMusicAndEffectsOffAndOnTogether() {
		Fresh();
		Host.Click("SoundSwitch");
		Assert.Equal(0, Music.volume);
		Assert.Equal(0, Effects.volume);
		Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("13750_Game_BGMusicState"));
		Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("13750_Game_SoundEffectState"));
		Assert.Equal("静音", Game.soundpicture.spriteName);
		Host.Click("SoundSwitch");
		Assert.Equal(0.4f, Music.volume);
		Assert.Equal(0.5f, Effects.volume);
		Assert.Equal((int)AudioState.turnOn, PlayerPrefs.GetInt("13750_Game_BGMusicState"));
		Assert.Equal("声音", Game.soundpicture.spriteName);
	}

	[Fact]
	public void NextArrowComesToTheBowHalfASecondAfterAShot() {
		Play();
		GameObject first = _Bow.arrow;
		Assert.Equal(-260, first.transform.position.y);
		Shoot(100, -300);
		// The arrow is still the same at 0.4 s and replaced by 0.6 s, so the next one comes
		// between the two.
		Host.Wait(0.4f);
		Assert.Same(first, _Bow.arrow);
		Host.Wait(0.2f);
		Assert.NotSame(first, _Bow.arrow);
		Assert.Equal(0, _Bow.arrow.transform.position.x);
		Assert.Equal(-260, _Bow.arrow.transform.position.y);
	}

	[Fact]
	public void CouplesComeFromTheTopFallSwayAndLeaveBelowTheScreen() {
		Fresh();
		Host.Click("StartButton");
		Host.Wait(0.6f);
		Transform couple = Factory.babys[0].parent.transform.Cast<Transform>().First(t => t.gameObject.name.EndsWith("(Clone)"));
		float y = couple.position.y;
		// 0.6 s after start the first couple has only just entered near the top, somewhere across
		// the field's width.
		Assert.InRange(y, 585, 600);
		Assert.InRange(couple.position.x, -310, 310);
		Host.Wait(1);
		Assert.True(couple.position.y < y - 40);
		Assert.NotEqual(0, couple.eulerAngles.z);
		// Spawned just above the bottom edge, it falls out of the field within half a second and
		// is deactivated.
		_BabyFly low = Factory.babys[1].Spawn(new Vector3(0, -240, 0));
		Host.Wait(0.5f);
		Assert.False(low.gameObject.activeSelf);
	}

	[Fact]
	public void DraggingTheArrowTurnsTheBowAndStretchesTheStrings() {
		Play();
		Host.Press(0, -260);
		Host.Drag(100, -400);
		Host.Drag(100, -400);
		Assert.True(Arrow.isClicked);
		Assert.Equal(100, Arrow.transform.position.x);
		Assert.Equal(-400, Arrow.transform.position.y);
		_Bow bow = (_Bow)Object.FindObjectOfType(typeof(_Bow));
		Assert.Equal(-260, bow.realArrow.transform.position.y);
		// Pulled to (100, -400) from the bow at (0, -260): dx 100 and dy -140 give atan(100/140),
		// about 35.5 degrees.
		Assert.InRange(bow.realArrow.transform.eulerAngles.z, 35, 36);
		Assert.InRange(bow.leftLine.transform.localScale.x, 0.95f, 0.96f);
		Host.Release();
	}

	[Fact]
	public void ReleaseFiresOppositeThePullAndTheArrowLeavingTheFieldIsRemoved() {
		Play();
		_Shoot arrow = Arrow;
		// A pull almost level and to the right of the bow fires the arrow to the left.
		Shoot(200, -262);
		float x = arrow.transform.position.x;
		Host.Wait(0.02f);
		// 28 units in 0.02 s, checked to two decimal places.
		Assert.Equal(x - 28, arrow.transform.position.x, 2);
		Host.Wait(1);
		// Gone within a second of leaving the field; Unity's == reports a destroyed object as
		// null.
		Assert.True(arrow == null);
	}

	[Fact]
	public void HitOnTheRightPairScoresAndTheCoupleFliesOffWithTheArrowsPicture() {
		Play();
		_MainGameControl.leveltime = 30;
		string picture = Arrow.GetComponent<tk2dSprite>().spriteName;
		_BabyFly couple = Hit(true);
		Assert.Equal(100, _MainGameControl.score);
		Assert.Equal(1, _MainGameControl.beatcount);
		// A right-pair hit adds half a second: 30 becomes about 30.5.
		Assert.InRange(_MainGameControl.leveltime, 30.4f, 30.6f);
		Assert.Equal(picture, couple.beHit.GetComponent<tk2dSprite>().spriteName);
		Assert.True(couple.beHit.activeSelf);
		// The floating +100 text is spawned as a root object; the last one is the newest.
		GameObject text = Engine.Roots().Last(o => o.name == "+100(Clone)");
		float y = text.transform.position.y;
		Host.Wait(0.7f);
		Assert.True(text.transform.position.y < y);
		Assert.True(text.GetComponent<tk2dTextMesh>().color.a < 1);
		Host.Wait(0.4f);
		Assert.False(text.activeSelf);
		Assert.True(couple.transform.position.y > 100);
	}

	[Fact]
	public void HudShowsLevelHitsOfTargetAndScore() {
		Play();
		_MainGameControl.level = 2;
		_MainGameControl.beatcount = 1;
		_MainGameControl.target = 6;
		_MainGameControl.score = 300;
		Host.Wait(0.02f);
		_ShowText hud = (_ShowText)Object.FindObjectOfType(typeof(_ShowText));
		Assert.Equal(new[] { "2", "1/6", "300" }, hud.texts.Select(t => t.text));
	}

	[Fact]
	public void TimerBarFollowsTheTimeLeft() {
		Play();
		_MainGameControl.leveltime = 45;
		Host.Wait(0.02f);
		// 45 of 60 seconds left is a scale of 0.75. The 0.02 s wait ticks the clock to 44.98,
		// which gives 0.7497, hence the lower bound.
		Assert.InRange(Round.timeLine.transform.localScale.x, 0.74f, 0.75f);
	}

	[Fact]
	public void LevelClearPaysTheTimeLeftAndLevelUpRaisesTheTarget() {
		Play();
		_MainGameControl.leveltime = 30.5f;
		_MainGameControl.beatcount = _MainGameControl.target;
		Assert.Contains("plays once gameClear", Printed(() => Host.Wait(0.02f)));
		// With 30.5 s left and the 0.02 s tick, the clear pays +600, and the score goes from 0 to
		// 600.
		Assert.Equal("+600", Round.timeScore.text);
		Assert.True(Round.levelUp.activeSelf);
		Assert.False(Round.levelUpButton.activeSelf);
		Host.Wait(1.1f);
		Assert.True(Round.levelUpButton.activeSelf);
		Assert.Equal(600, _MainGameControl.score);
		Assert.True(Host.Click("LevelUp"));
		Assert.False(Round.levelUp.activeSelf);
		Assert.Equal(2, _MainGameControl.level);
		// Level 2 sets the target to 6 and refills the clock to nearly 60.
		Assert.Equal(6, _MainGameControl.target);
		Assert.InRange(_MainGameControl.leveltime, 59.9f, 60);
	}

	[Fact]
	public void GameOverSavesTheTopThreeAndShowsTheResults() {
		Play();
		SetBest(300, 200, 100);
		_MainGameControl.score = 400;
		// 0.01 s left runs out within the 0.04 s wait, ending the game.
		_MainGameControl.leveltime = 0.01f;
		Assert.Contains("plays once UI_fail", Printed(() => Host.Wait(0.04f)));
		Assert.True(Game.gameovertext.activeSelf);
		// 400 beats the record of 300, so the list shifts down and 100 drops off.
		Assert.Equal(new[] { 400, 300, 200 }, Saved());
		Host.Wait(2.6f);
		Assert.True(Game.Ending.activeSelf);
		Assert.False(Game.mainGame.activeSelf);
		Assert.Equal("bgm_result", Music.clip.name);
		// The three best scores, then this game's score.
		Assert.Equal(new[] { "400", "300", "200", "400" }, Game.text.Select(t => t.text));
		Assert.True(Game.newRecord.activeSelf);
		Assert.NotEqual(0, Game.newRecord.transform.eulerAngles.z);
	}

	[Fact]
	public void PauseFreezesTheRoundAndResumeGoesOn() {
		Play();
		Host.Click("Pause");
		float left = _MainGameControl.leveltime;
		Host.Wait(1);
		Host.Press(0, -260);
		Host.Release();
		// The paused clock has not moved after a full second, and pressing on the arrow does not
		// grab it.
		Assert.Equal(left, _MainGameControl.leveltime);
		Assert.True(Game.pauseBackground.activeSelf);
		Assert.False(Arrow.isClicked);
		Host.Click("Resum");
		Assert.False(Game.pauseBackground.activeSelf);
		Assert.True(_MainGameControl.leveltime < left);
	}

	[Fact]
	public void TitleButtonGoesBackToTheTitle() {
		Play();
		Host.Click("Pause");
		_MainGameControl.leveltime = 20;
		Assert.Contains("plays once UI_comfirm", Printed(() => Host.Click("GetTitleButton")));
		Host.Wait(0.02f);
		Assert.True(Game.titleScene.activeSelf);
		Assert.False(Game.mainGame.activeSelf);
		Assert.Equal(1, Time.timeScale);
		// Going back to the title refills the clock to nearly 60.
		Assert.InRange(_MainGameControl.leveltime, 59.9f, 60);
	}

	[Fact]
	public void RestartFromTheResultsGoesStraightIntoPlay() {
		Play();
		_MainGameControl.leveltime = 0.01f;
		// 2.7 s takes the game over through to the results screen, which shows after about 2.6 s.
		Host.Wait(2.7f);
		Assert.True(Host.Click("RestartButton"));
		Host.Wait(0.6f);
		Assert.True(Game.mainGame.activeSelf);
		Assert.False(Game.titleScene.activeSelf);
		Assert.False(_GameControl.gameover);
		Assert.Equal(60, _MainGameControl.leveltime);
		Assert.Equal("bgm_ingame", Music.clip.name);
	}

	[Fact]
	public void ShareSendsTheBestScore() {
		Play();
		SetBest(777, 500, 100);
		_MainGameControl.leveltime = 0.01f;
		Host.Wait(2.7f);
		string shared = Printed(() => Host.Click("Share"));
		Assert.StartsWith("share: ", shared);
		Assert.Contains("777", shared);
	}

	[Fact]
	public void BackKeyQuits() {
		Fresh();
		Application.quitCalled = false;
		Host.Key(KeyCode.Escape);
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void ReviewSwitchGoesOnOnceAndIsSaved() {
		PlayerPrefsController.Instance.reviewState = ReviewState.Off;
		PlayerPrefsController.Instance.ChangeReviewState();
		Assert.Equal(ReviewState.On, PlayerPrefsController.Instance.reviewState);
		Assert.Equal((int)ReviewState.On, PlayerPrefs.GetInt("13750_Game_ReviewState"));
		// A second call leaves the state On; the switch only ever turns it on.
		PlayerPrefsController.Instance.ChangeReviewState();
		Assert.Equal(ReviewState.On, PlayerPrefsController.Instance.reviewState);
	}

	[Fact]
	public void MusicKeepsPlayingAcrossAReloadAndButtonsClick() {
		Fresh();
		// Reloading must not print the login clip again; the music already playing carries on.
		Assert.DoesNotContain("login", Printed(Host.Load));
		Assert.Equal("login", Music.clip.name);
		Assert.True(Music.isPlaying);
		Assert.Contains("plays once button_click", Printed(EffectMusicController.Instance.PlayButtonAudio));
	}

	[Theory]
	[InlineData(50, 300, 200, 100)]
	[InlineData(150, 300, 200, 150)]
	[InlineData(250, 300, 250, 200)]
	public void TopThreeTakesAScoreBelowTheRecordInItsPlace(int score, int first, int second, int third) {
		Fresh();
		SetBest(300, 200, 100);
		_MainGameControl.score = score;
		// A negative clock ends the game on the very next frame.
		_MainGameControl.leveltime = -1;
		Host.Wait(0.02f);
		Assert.Equal(new[] { first, second, third }, Saved());
		// None of these scores beats 300, so there is no new-record banner. 150 pushes 100 out;
		// 250 goes in second.
		Assert.False(Game.newRecord.activeSelf);
	}

	/// <summary>
	/// Right pair, then with time near 60; wrong pair, then with score and time near their floors:
	/// each for a girl's and a boy's arrow, whichever comes first.
	/// </summary>
	[Fact]
	public void EachArrowScoresOnTheOtherSexAndCostsOnItsOwnWithinTheLimits() {
		(bool right, int score, float time, int scoreAfter, float timeAfter)[] shots = {
			(true, 100, 30, 200, 30.5f), (true, 100, 59, 200, 59.98f), (false, 100, 30, 50, 22.5f), (false, 30, 5, 0, 0.08f)
		};
		// Holds pairs of (girl's arrow, shot case) already run: 2 sexes by 4 cases makes 8.
		HashSet<(bool, int)> done = new HashSet<(bool, int)>();
		Play();
		// The sex of each arrow is not chosen by the test, so up to 60 arrows are allowed to cover
		// both sexes.
		for (int arrows = 0; arrows < 60 && done.Count < 8; arrows++) {
			while (_Bow.arrow == null) Host.Wait(Engine.frameTime);
			bool girl = Arrow.spriteIndex < 5;
			// The first case not yet run for this arrow's sex. When all four are done,
			// FirstOrDefault gives 0.
			int next = Enumerable.Range(0, 4).FirstOrDefault(i => !done.Contains((girl, i)));
			// An arrow of a sex whose cases are all done reruns case 0 rather than skipping the
			// shot.
			if (!done.Add((girl, next))) next = 0;
			// beatcount is reset so that no hit reaches the target and triggers a level clear
			// mid-loop.
			_MainGameControl.beatcount = 0;
			_MainGameControl.score = shots[next].score;
			_MainGameControl.leveltime = shots[next].time;
			Hit(shots[next].right);
			Assert.Equal(shots[next].scoreAfter, _MainGameControl.score);
			// A right hit adds 100 and half a second, capped near 60 (59 gives 59.98). A wrong hit
			// takes 50 and 7.5 s, floored: 30 gives 0, and 5 s gives about 0.08.
			Assert.InRange(_MainGameControl.leveltime, shots[next].timeAfter - 0.05f, shots[next].timeAfter + 0.05f);
		}
		Assert.Equal(8, done.Count);
	}

	[Fact]
	public void DragIsHeldBetweenTheBowAndTheBottom() {
		Play();
		Host.Press(0, -260);
		Host.Drag(50, -100);
		// A pull above the bow is held just below it, at -261.
		Assert.Equal(-261, Arrow.transform.position.y);
		Host.Drag(50, -700);
		// A pull past the bottom is held at -460.
		Assert.Equal(-460, Arrow.transform.position.y);
		Host.Release();
	}

	[Fact]
	public void PressOutsideTheArrowGrabsNothing() {
		Play();
		// Pressed 200 units to the side of the arrow, so nothing is grabbed.
		Host.Press(200, -260);
		Host.Drag(0, -400);
		Assert.False(Arrow.isClicked);
		Assert.Equal(-260, Arrow.transform.position.y);
		Host.Release();
	}

	static List<Transform> Shown(Transform babies) {
		// Recycled couples are inactive, so only active clones count as on screen.
		return babies.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.gameObject.name.EndsWith("(Clone)")).ToList();
	}

	/// <summary>The gaps, in seconds, between couples coming out of the factory over the time given.</summary>
	static List<float> SpawnGaps(float seconds) {
		Transform babies = Factory.babys[0].parent.transform;
		List<float> times = new List<float>();
		List<Transform> shown = Shown(babies);
		// Steps one frame at a time, and notes the time of every frame in which a couple not shown
		// on the last frame appears.
		for (int frame = 1; frame * Engine.frameTime <= seconds; frame++) {
			Host.Wait(Engine.frameTime);
			List<Transform> now = Shown(babies);
			if (now.Except(shown).Any()) times.Add(frame * Engine.frameTime);
			shown = now;
		}
		// Gaps between consecutive spawn times, rounded to 0.1 s: spawns at 1.0, 4.0 and 8.0 give
		// gaps of 3 and 4.
		return times.Zip(times.Skip(1), (a, b) => (float)Math.Round(b - a, 1)).ToList();
	}

	[Fact]
	public void CouplesComeEveryThreeOrFourSecondsAtLevelOne() {
		Fresh();
		Host.Click("StartButton");
		Host.Wait(0.5f);
		List<float> gaps = SpawnGaps(9);
		// At least three spawns within the 9 seconds.
		Assert.True(gaps.Count >= 2);
		Assert.All(gaps, gap => Assert.Contains(gap, new[] { 3f, 4f }));
	}

	[Fact]
	public void CouplesComeEveryOneAndAHalfSecondsAtLevelThree() {
		Fresh();
		Host.Click("StartButton");
		Host.Wait(0.6f);
		// The level is set after the start, so the factory is already running when it picks up the
		// level-3 interval.
		_MainGameControl.level = 3;
		List<float> gaps = SpawnGaps(9);
		Assert.True(gaps.Count >= 2);
		Assert.All(gaps, gap => Assert.Equal(1.5f, gap));
	}

	[Fact]
	public void SavedSwitchesAndBestScoresAreReadBackByANewStart() {
		// A new process is needed because saved settings are read from PlayerPrefs.txt in the
		// working directory when the program starts.
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllLines(Path.Combine(folder, "PlayerPrefs.txt"), new[] {
			"13750_Game_BGMusicState=1", "13750_Game_SoundEffectState=1", Best + "1=300", Best + "2=200", Best + "3=100"
		});
		ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location) {
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using (Process example = Process.Start(start)) {
			// The 67 s wait runs past the 60 s round to the results screen. Closing standard input
			// ends the command stream, so the process exits.
			example.StandardInput.Write("look\nclick StartButton\nwait 67\nlook\n");
			example.StandardInput.Close();
			// Output is read to the end before WaitForExit, so a full output pipe cannot block the
			// child.
			string shown = example.StandardOutput.ReadToEnd();
			example.WaitForExit();
			// The saved switch states are read back as sound off: the mute sprite shows and the
			// volume is 0.
			Assert.Contains("SoundButton (250, -350) sprite 静音", shown);
			Assert.Contains("audio login volume 0 playing", shown);
			Assert.Contains("Best1 (0, 150) text \"300\"", shown);
		}
		Directory.Delete(folder, true);
	}
}
