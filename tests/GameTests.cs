/*
 * Drives the game end to end through text commands (wait, tap, pick, scrub, key, info) and checks
 * both the printed lines and the resulting scene. The constructor resets saved prefs, time scale
 * and platform, routes Console output into a buffer and starts the game from the splash. Run
 * clears that buffer before each batch, so a test sees only the lines of that batch. Part, On,
 * Label and SpriteOf look up names under Game.Top(), so they read whichever screen the last
 * command left on top. Many waits are chosen to fall just before or just after a delay or tween.
 */
using System;
using RALSALIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, from level 0, drives it with the start's commands
/// and reads what a player would see and hear.
/// </summary>
public class GameTests {
	/// <summary>
	/// Receives everything written to Console; Run empties it before each batch of commands.
	/// </summary>
	readonly System.IO.StringWriter output = new System.IO.StringWriter();

	public GameTests() {
		// The best score and the sound toggle are kept in PlayerPrefs, so without this a value
		// saved by one test would show up in the next.
		PlayerPrefs.DeleteAll();
		// Restores normal time in case an earlier test left the game paused, as the dialogue tests
		// do while they run.
		Time.timeScale = 1;
		// The default is a non-phone platform, so store links stay closed and mode selection keeps
		// its Back button unless a test sets another platform before its first command.
		Application.platform = RuntimePlatform.LinuxPlayer;
		// Set before Game.Start so lines printed while starting are captured too.
		Console.SetOut(output);
		Game.Start();
	}

	/// <summary>
	/// The lines that the commands printed.
	/// </summary>
	string[] Run(params string[] lines) {
		// Clearing first means Run() with no commands only empties the buffer, which the Play test
		// uses before checking a direct call on its own.
		output.GetStringBuilder().Clear();
		foreach (string line in lines) {
			Game.Run(line);
		}
		// Carriage returns are dropped so lines compare equal whatever the line ending; the split
		// leaves a trailing empty entry after the last newline.
		return output.ToString().Replace("\r", "").Split('\n');
	}

	static GameObject Part(string name) {
		// The search starts at the top screen's transform, so a name such as Play resolves to a
		// different object on the menu than on the dish washing screen.
		return Game.Find(Game.Top().transform, name).gameObject;
	}

	static T On<T>(string name) {
		return Part(name).GetComponent<T>();
	}

	static string Label(string name) {
		return On<Text>(name).text;
	}

	static string SpriteOf(string name) {
		// Throws when the image has no sprite; the Replay test reads the sprite through On to
		// check for null instead.
		return On<Image>(name).sprite.name;
	}

	static Transform Canvas() {
		// Found by tag rather than through the top screen, so tests can reach screens stacked
		// beneath the one on top.
		return GameObject.FindGameObjectWithTag("Canvas").transform;
	}

	void OpenDressUp() {
		// The 1.1 seconds pass the splash; the final wait lets the new screen settle before the
		// test acts on it.
		Run("wait 1.1", "tap Play", "tap DressUp", "wait 4");
	}

	void OpenDishWashing() {
		// The 3-second settle covers the Play button's scale-in, which the Home test sees complete
		// by 2.6 seconds.
		Run("wait 1.1", "tap Play", "tap DishWashing", "wait 3");
	}

	[Fact]
	public void SplashLoadsTheMenuAfterOneSecondAndItsButtonsScaleInInTurn() {
		// At exactly one second the splash is still up; 0.1 more tips it over and loads level 1.
		Assert.Contains("no Canvas: the splash is showing", Run("wait 1", "look"));
		Assert.Contains("load level 1", Run("wait 0.1"));
		Assert.Equal("MainMenuScreen", Game.Top().name);
		// After 1.7 more seconds Play is fully scaled while Quit is still at 0, so the buttons
		// come in one after another.
		Run("wait 1.7");
		Assert.Equal(1, Part("Play").transform.localScale.x);
		Assert.Equal(0, Part("Quit").transform.localScale.x);
	}

	[Fact]
	public void MainMenuPlayShowsModeSelectionOnceUntilTheMenuComesBack() {
		Run("wait 1.1");
		string[] said = Run("tap Play");
		Assert.Contains("sound: TapSound", said);
		Assert.Contains("ad: interstitial requested", said);
		Assert.Equal("ModeSelectionScreen", Game.Top().name);
		Assert.Equal("MainMenuScreen", Canvas().GetChild(0).gameObject.name);
		Run();
		// Mode selection is now on top, and the menu beneath it ignores a second Play: no tap
		// sound, and it stays first under the canvas.
		Canvas().GetChild(0).GetComponent<MainMenuScreen>().OnClickPlay();
		Assert.DoesNotContain("sound: TapSound", output.ToString());
		Assert.Equal("MainMenuScreen", Canvas().GetChild(0).gameObject.name);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, MainMenuScreen.MORE_BY_DEVELOPER, MainMenuScreen.RATE_APP_URL_ANDROID)]
	[InlineData(RuntimePlatform.IPhonePlayer, MainMenuScreen.RATE_APP_URL_IOS, MainMenuScreen.RATE_APP_URL_IOS)]
	[InlineData(RuntimePlatform.LinuxPlayer, null, null)]
	public void StorePagesOpenOnlyOnPhones(RuntimePlatform platform, string moreGames, string feedback) {
		Application.platform = platform;
		Run("wait 1.1");
		string[] said = Run("tap MoreGames");
		Assert.Contains("sound: MoreFunSound", said);
		// Substring(10) strips the "open URL: " prefix; if no such line exists, Find returns null
		// and ?. keeps it null, which the Linux case expects.
		Assert.Equal(moreGames, Array.Find(said, line => line.StartsWith("open URL: "))?.Substring(10));
		said = Run("tap Feedback");
		Assert.Contains("sound: LoveYouSound", said);
		Assert.Equal(feedback, Array.Find(said, line => line.StartsWith("open URL: "))?.Substring(10));
	}

	[Fact]
	public void QuitPlaysATapAndEndsTheGame() {
		Run("wait 1.1");
		string[] said = Run("tap Quit");
		Assert.Contains("sound: TapSound", said);
		Assert.Contains("quit", said);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ModeSelectionSwitchesOffTwoSecondsAfterBackAndOpensDressUp() {
		Run("wait 1.1");
		string[] said = Run("tap Play");
		Assert.Contains("ad: banner hidden", said);
		Assert.Contains("ad: interstitials cached", said);
		Assert.True(Part("Back").activeSelf);
		GameObject modes = Game.Top();
		// Back puts the menu on top at once, but the mode screen switches off only after two
		// seconds: still active at 1.9, inactive by 2.1.
		Run("tap Back", "wait 1.9");
		Assert.Equal("MainMenuScreen", Game.Top().name);
		Assert.True(modes.activeSelf);
		Run("wait 0.2");
		Assert.False(modes.activeSelf);
		// Reopening caches interstitials again, and DressUp works on the reshown screen.
		Assert.Contains("ad: interstitials cached", Run("tap Play", "tap DressUp"));
		Assert.NotNull(Game.Top().GetComponent<DressupScreen>());
	}

	[Fact]
	public void ModeSelectionShownAgainWithinTwoSecondsStaysOn() {
		// Play after 1 second, then a wait past the 2-second mark, leaves mode selection on top:
		// the pending switch-off does not hide the reshown screen.
		Run("wait 1.1", "tap Play", "tap Back", "wait 1", "tap Play", "wait 2");
		Assert.Equal("ModeSelectionScreen", Game.Top().name);
	}

	[Fact]
	public void EscapeOnModeSelectionBringsTheMenuBack() {
		Run("wait 1.1", "tap Play", "key escape");
		Assert.Equal("MainMenuScreen", Game.Top().name);
	}

	[Fact]
	public void OnAndroidModeSelectionHasNoBackButton() {
		Application.platform = RuntimePlatform.Android;
		Run("wait 1.1", "tap Play");
		// Hidden on Android, while the Linux default keeps it active.
		Assert.False(Part("Back").activeSelf);
	}

	[Fact]
	public void PickingAllFiveTypesDressesTheCharacterAndShowsTheForwardButtonOnce() {
		OpenDressUp();
		// pick takes a type and an index; DRESS 3 shows the sprite "dresses 3" and switches that
		// type's animator off.
		string[] said = Run("pick DRESS 3");
		Assert.Equal("dresses 3", SpriteOf("dress"));
		Assert.Contains("particles: dressParticles", said);
		Assert.Contains("sound: dressSparkle", said);
		Assert.Contains("sound: FeedBackSound", said);
		Assert.False(On<Animator>("DRESS").enabled);
		Assert.False(Part("MoveForward").activeSelf);
		// The fifth distinct type brings the ready sound, a fullscreen-ad attempt and the
		// MoveForward tween.
		said = Run("pick EYES 1", "pick GLASSES 2", "pick HAIRS 6", "pick SHOES 8");
		Assert.Contains("sound: ThankYouImReady", said);
		Assert.Contains("ad: fullscreen ad: none loaded", said);
		Assert.True(Part("MoveForward").activeSelf);
		Assert.True(On<TweenPosition>("MoveForward").enabled);
		// Picking a type again after all five are set does not replay the ready sound.
		Assert.DoesNotContain("sound: ThankYouImReady", Run("pick DRESS 1"));
	}

	[Fact]
	public void TheForwardButtonNeedsFiveDifferentTypes() {
		OpenDressUp();
		// Five picks cover only four types because DRESS appears twice, so the button stays
		// hidden.
		Run("pick DRESS 0", "pick DRESS 1", "pick EYES 0", "pick GLASSES 0", "pick HAIRS 0");
		Assert.False(Part("MoveForward").activeSelf);
	}

	[Fact]
	public void DressUpScreenShowsAdsTweensInAndGoesHome() {
		Run("wait 1.1", "tap Play");
		string[] said = Run("tap DressUp", "wait 0.1");
		Assert.Contains("ad: banner shown", said);
		Assert.Contains("ad: rewarded videos cached", said);
		Assert.Contains("ad: fullscreen ad: interstitial shown", said);
		GameObject screen = Game.Top();
		Run("wait 1.2");
		// At 1.3 seconds DRESS has begun scaling in while Replay is still at 0.
		Assert.True(Part("DRESS").transform.localScale.x > 0);
		Assert.Equal(0, Part("Replay").transform.localScale.x);
		Run("tap Home");
		Assert.Equal("ModeSelectionScreen", Game.Top().name);
		// The old screen outlives Home: alive at 1.9 seconds, destroyed by 2.1 with the banner
		// hidden.
		Run("wait 1.9");
		Assert.True(screen);
		Assert.Contains("ad: banner hidden", Run("wait 0.2"));
		Assert.False(screen);
	}

	[Fact]
	public void DressUpReplayMakesAFreshScreen() {
		OpenDressUp();
		Run("pick DRESS 3");
		GameObject old = Game.Top();
		Run("tap Replay");
		// Replay builds a new screen with an empty dress; the old one is destroyed about two
		// seconds later.
		Assert.NotSame(old, Game.Top());
		Assert.Null(On<Image>("dress").sprite);
		Run("wait 2.1");
		Assert.False(old);
	}

	[Fact]
	public void MoveForwardOpensDishWashing() {
		OpenDressUp();
		Run("pick DRESS 0", "pick EYES 0", "pick GLASSES 0", "pick HAIRS 0", "pick SHOES 0", "tap MoveForward");
		Assert.NotNull(Game.Top().GetComponent<DishWashingScreen>());
	}

	[Fact]
	public void PaintingButtonShowsAfterTenSecondsAndRequestsLevelTwo() {
		OpenDressUp();
		// OpenDressUp already waited 4 seconds, so this reaches 9.8 and the button is still
		// hidden; 0.3 more reaches 10.1.
		Run("wait 5.8");
		Assert.False(Part("Painting").activeSelf);
		Run("wait 0.3");
		Assert.Contains("load level 2", Run("tap Painting"));
	}

	[Fact]
	public void ScrubbingCleansTheDishScoresAndBringsTheNextOne() {
		OpenDishWashing();
		string[] said = Run("tap Play", "wait 10");
		Assert.Equal("0", Label("Score"));
		Assert.Equal("31", Label("Minutes"));
		Assert.Equal("weepingFace", SpriteOf("Face"));
		Assert.Matches("^(plate|cup)Sprites ", SpriteOf("Dish"));
		Assert.Matches("^(plate|cup)Dirts ", SpriteOf("Dirt"));
		Assert.Contains("sound: AppearFromWaterSound", said);
		// One second of scrubbing turns the face to smiling; 2.4 more, 3.4 in all, cleans the dish
		// and scores 1.
		Run("scrub 1");
		Assert.Equal("smilingFace", SpriteOf("Face"));
		said = Run("scrub 2.4");
		Assert.Equal("1", Label("Score"));
		Assert.Equal("Best: 1", Label("BestScore"));
		Assert.Equal("laughingFace", SpriteOf("Face"));
		Assert.Contains("sound: ChunChunSound", said);
		Assert.Contains("sound: CleanSound", said);
		Assert.Contains("sound: ApplauseSound", said);
		// The Seconds label stays unchanged 0.2 seconds after a clean; within a further second the
		// next dish rises and the clock moves again.
		string time = Label("Seconds");
		Run("wait 0.2");
		Assert.Equal(time, Label("Seconds"));
		Assert.Contains("sound: AppearFromWaterSound", Run("wait 1"));
		Assert.NotEqual(time, Label("Seconds"));
		Assert.Equal("weepingFace", SpriteOf("Face"));
	}

	[Fact]
	public void ScrubbingBeforePlayOrAfterTheGameEndsCountsNothing() {
		OpenDishWashing();
		// Before Play, scrubbing counts nothing and Score stays empty; 47 seconds after Play the
		// round is over and Score stays 0.
		Assert.DoesNotContain("sound: CleanSound", Run("scrub 4"));
		Assert.Equal("", Label("Score"));
		Run("tap Play", "wait 47");
		Assert.DoesNotContain("sound: CleanSound", Run("scrub 4"));
		Assert.Equal("0", Label("Score"));
	}

	[Fact]
	public void TheTimeStopsAtZeroAndCompletesOnce() {
		int completions = 0;
		Timer.OnComplete count = () => completions++;
		// onTimeComplete is static, so the finally block removes this handler to keep it from
		// counting in later tests.
		Timer.onTimeComplete += count;
		try {
			OpenDishWashing();
			Run("tap Play", "wait 44");
			Assert.Equal("01", Label("Minutes"));
			Run("wait 3");
		} finally {
			Timer.onTimeComplete -= count;
		}
		// Only one completion, even though the wait runs past zero.
		Assert.Equal(1, completions);
		Assert.Equal("00", Label("Minutes"));
		Assert.Equal("00", Label("Seconds"));
	}

	[Fact]
	public void WhenTimeRunsOutTheScoreIsShownSavedAndKeptForTheNextGame() {
		OpenDishWashing();
		// Four seconds of scrubbing covers the 3.4 seconds one dish needs; 2 + 4 + 44 seconds take
		// the round past its end.
		Run("tap Play", "wait 2", "scrub 4");
		string[] said = Run("wait 44");
		Assert.Equal("Score : 1", Label("ScoreLabel"));
		Assert.Equal("Best Score : 1", Label("BestScoreLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("PREFS_BEST_SCORE", 0));
		Assert.Equal(0, Part("GameOver").transform.localPosition.y);
		Assert.Equal(0, On<Image>("Dish").color.a);
		Assert.False(Part("Painting").activeSelf);
		Assert.Contains("sound: ApplauseSound", said);
		Assert.Contains("ad: fullscreen ad: none loaded", said);
		Assert.Equal(UITweener.Style.PingPong, On<TweenAlpha>("PlayAgain").style);
		// The saved best of 1 carries into the next round's label.
		Run("tap PlayAgain", "wait 3");
		Assert.Equal("Best: 1", Label("BestScore"));
	}

	[Fact]
	public void ABestScoreIsOnlySavedWhenBeaten() {
		// Seeded before start, so a score of 1 changes neither the label nor the saved value.
		PlayerPrefs.SetInt("PREFS_BEST_SCORE", 5);
		OpenDishWashing();
		Run("tap Play", "wait 2", "scrub 4");
		Assert.Equal("Best: 5", Label("BestScore"));
		Run("wait 44");
		Assert.Equal(5, PlayerPrefs.GetInt("PREFS_BEST_SCORE", 0));
		Assert.Equal("Best Score : 5", Label("BestScoreLabel"));
	}

	[Fact]
	public void DishWashingScreenShowsAnInterstitialTweensInAndGoesHome() {
		Run("wait 1.1", "tap Play");
		string[] said = Run("tap DishWashing", "wait 0.1");
		Assert.Contains("ad: banner shown", said);
		Assert.Contains("ad: fullscreen ad: interstitial shown", said);
		GameObject screen = Game.Top();
		Run("wait 2.5");
		Assert.Equal(1, Part("Play").transform.localScale.x);
		Assert.Equal(UITweener.Style.PingPong, On<TweenAlpha>("Play").style);
		// Home fades the screen out: at 2.4 seconds it is still on top with Score scaled to 0, by
		// 2.6 mode selection is on top, and by 3.1 the old screen is destroyed.
		said = Run("tap Home", "wait 2.4");
		Assert.Contains("sound: TapSound", said);
		Assert.Contains("ad: fullscreen ad: none loaded", said);
		Assert.Equal(0, Part("Score").transform.localScale.x);
		Assert.Same(screen, Game.Top());
		Run("wait 0.2");
		Assert.Equal("ModeSelectionScreen", Game.Top().name);
		Run("wait 0.5");
		Assert.False(screen);
	}

	[Fact]
	public void DishWashingReplayMakesAFreshScreenThatRequestsAnInterstitial() {
		OpenDishWashing();
		GameObject old = Game.Top();
		// The fresh screen requests and shows an interstitial, and the old one is destroyed by 3
		// seconds.
		string[] said = Run("tap Replay", "wait 2.6");
		Assert.Contains("ad: interstitial requested", said);
		Assert.Contains("ad: fullscreen ad: interstitial shown", said);
		Assert.NotSame(old, Game.Top());
		Run("wait 0.4");
		Assert.False(old);
	}

	[Fact]
	public void SettingsMenuOpensClosesAndKeepsTheSoundChoice() {
		OpenDishWashing();
		Run("tap Settings", "wait 0.5");
		// Opening turns the gear to -360 and slides Replay down to 650; the second tap returns it
		// to 850.
		Assert.Equal(-360, Part("Settings").transform.localEulerAngles.z);
		Assert.Equal(650, Part("Replay").transform.localPosition.y);
		Run("tap Settings", "wait 0.5");
		Assert.Equal(850, Part("Replay").transform.localPosition.y);
		// With sound off, the following Settings tap plays no tap sound.
		string[] said = Run("tap Sound", "tap Settings");
		Assert.False(On<Toggle>("Sound").isOn);
		Assert.DoesNotContain("sound: TapSound", said);
		// Restarting without clearing prefs shows the choice was saved; switching it back on plays
		// the tap.
		Game.Start();
		OpenDishWashing();
		Assert.False(On<Toggle>("Sound").isOn);
		Assert.Contains("sound: TapSound", Run("tap Sound"));
	}

	[Fact]
	public void InfoDialoguePausesTheGameUntilOkay() {
		Run("wait 1.1", "info Hello");
		GameObject box = Game.Top();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Hello", Label("Description"));
		// Okay calls the handler, resumes time and hides the box; the box is destroyed about a
		// second later: alive at 0.9, gone by 1.1.
		Assert.Contains("dialogue handler: okay", Run("wait 1", "tap Okay"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(box.activeSelf);
		Run("wait 0.9");
		Assert.True(box);
		Run("wait 0.2");
		Assert.False(box);
	}

	[Fact]
	public void ADialogueHandlerReplacesTheOneBeforeAndCloseResumesTime() {
		Run("wait 1.1");
		int first = 0, second = 0;
		// Each handler replaces the one before, but the final null leaves the second in place, so
		// closing runs only that one, once.
		Dialogue dialogue = Dialogue.InstantiateInfoDialogue().PauseScene()
			.SetOnClickClose(() => first++).SetOnClickClose(() => second++).SetOnClickClose(null);
		dialogue.OnClickedClose();
		Assert.Equal(0, first);
		Assert.Equal(1, second);
		// Closing resumes the time that PauseScene stopped.
		Assert.Equal(1, Time.timeScale);
	}
}
