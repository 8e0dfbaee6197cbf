/*
 * Runs the game headless through Scene's text commands and checks what OnGUI drew, the recorded
 * engine events, the ball's place and the stored preferences. Start gives each test a fresh
 * temporary preferences file and a rebuilt scene; Restart rebuilds on the same file, which is how
 * a test checks that a setting survives. Taps are in screen pixels from the bottom-left corner,
 * while GUI rectangles count from the top, so Tap(400, 460) on an 800x480 screen lands at GUI y
 * 20, the top bar.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the engine's state is static. Each starts the scene anew on preferences of its own.
public class TenisTests {
	/// <summary>
	/// The current test's preferences file; Restart reuses it, so values stored before carry over.
	/// </summary>
	static string file;

	static void Start(string preferences = "", int width = 800, int height = 480) {
		// GetTempFileName creates the file, and the text written replaces its contents, one
		// key=value a line, such as roznica=30.
		file = Path.GetTempFileName();
		File.WriteAllText(file, preferences);
		Restart(width, height);
	}

	static void Restart(int width = 800, int height = 480) {
		// Build resets the engine, which also clears the events, and runs one frame; the 60 frames
		// after it are one second of game time at the stub's 1/60 s a frame.
		Scene.Build(file, width, height);
		Scene.Do("wait 60");
	}

	/// <summary>
	/// Each tap is two frames, press then release, and a button acts on the release; Assert.True
	/// fails the test if the command is not understood.
	/// </summary>
	static void Tap(float x, float y) { Assert.True(Scene.Do("tap " + x + " " + y)); }

	// Taps at an offset from where the ball is on the screen.
	static void TapBall(float dx, float dy) {
		// WorldToScreenPoint gives pixels from the bottom-left corner, the same space that Tap
		// takes.
		Vector3 s = Scene.tenis.cam.WorldToScreenPoint(Scene.tenis.pilka.transform.position);
		Tap(s.x + dx, s.y + dy);
	}

	/// <summary>
	/// Each entry ends with its rectangle in brackets, so matching is by prefix.
	/// </summary>
	static bool Shows(string text) { return GUI.shown.Any(s => s.StartsWith(text)); }

	/// <summary>
	/// A settings row reads "+ ", its name and its value, such as "+ Timescale:15 ".
	/// </summary>
	static string Row(string name) { return GUI.shown.First(s => s.StartsWith("+ " + name)); }

	static Vector3 Ball { get { return Scene.tenis.pilka.transform.position; } }

	// Plays to the after-game screen: A serves from the given offset, B misses every ball.
	static void Game(float dx, float dy) {
		// At most 60 rallies of 200 frames each, stopping once the after-game screen is drawn.
		for (int i = 0; i < 60 && !Shows("PLAY / AGAIN"); i++) {
			// A's ball lies at negative x; at 170, B's serving place as the opponent test checks,
			// the tap goes 120 pixels below the ball, elsewhere 100 above it.
			if (Ball.x < 0)
				TapBall(dx, dy);
			else
				TapBall(0, Ball.x == 170 ? -120 : 100);
			Scene.Do("wait 200");
		}
	}

	[Fact]
	public void StartShowsTheEmptyScoreAndRequestsTheAd() {
		Start();
		Assert.True(Shows("Player A      0 : 0      Comp 0"));
		Assert.True(Shows(" Q. ") && Shows(" S.") && Shows("[lewoprawo]"));
		Assert.Equal(new Vector3(-170, 100, 0), Ball);
		Assert.True(Scene.tenis.cam.transform.position.z < 0);
		Assert.Contains("ad loaded", Engine.events);
	}

	[Fact]
	public void ServeBouncesOnBothHalves() {
		Start();
		// 70 pixels left of the ball and 50 above it.
		TapBall(-70, 50);
		Scene.Do("wait 150");
		Assert.Equal(new[] { "sound wRak", "sound wStol2", "sound wStol2" }, Engine.events.Where(e => e.StartsWith("sound")).Take(3));
	}

	[Fact]
	public void PressAcrossTheNetDoesNotSwing() {
		Start();
		// A point on the far half, x 100, against the ball's -170.
		Vector3 s = Scene.tenis.cam.WorldToScreenPoint(new Vector3(100, 100, 0));
		Tap(s.x, s.y);
		Scene.Do("wait 60");
		Assert.DoesNotContain("sound wRak", Engine.events);
		Assert.Equal(new Vector3(-170, 100, 0), Ball);
	}

	[Fact]
	public void ComputerReturnsTheServe() {
		Start();
		// Up to ten serves, each with cleared events, until one rally holds two racket sounds.
		for (int i = 0; i < 10 && Engine.events.Count(e => e == "sound wRak") < 2; i++) {
			Engine.events.Clear();
			TapBall(-70, 50);
			Scene.Do("wait 120");
		}
		Assert.Equal(2, Engine.events.Count(e => e == "sound wRak"));
	}

	[Fact]
	public void LostGameEndsAt11AndIsCounted() {
		Start();
		Game(0, -120);
		Assert.True(Shows("(A) loses. / 0 : 11"));
		Assert.Equal(52, PlayerPrefs.GetInt("roznica", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("gier", 0));
	}

	[Fact]
	public void WonGameAgainstPlayerB() {
		Start("roznica=30");
		// Five taps on the top bar step the opponent from Comp 0 to Player B.
		for (int i = 0; i < 5; i++)
			Tap(400, 460);
		Game(-70, 50);
		Assert.True(Shows("(A) wins. / 11 : "));
		Assert.True(PlayerPrefs.GetInt("roznica", 30) < 30);
	}

	[Fact]
	public void TopBarCyclesOpponentsAndPlayerBServesAfterTwoPoints() {
		Start();
		foreach (string opponent in new[] { "Comp 1", "Comp 2", "Comp 3", "Comp 4", "Player B" }) {
			Tap(400, 460);
			// GUI.shown[0] is the score line; cutting off its rectangle leaves the opponent's name
			// at its end.
			Assert.EndsWith(opponent, GUI.shown[0].Split("  [")[0]);
		}
		TapBall(0, -120);
		Scene.Do("wait 200");
		TapBall(0, 120);
		Scene.Do("wait 200");
		Assert.StartsWith("Player A      0 : 2", GUI.shown[0]);
		Assert.Equal(new Vector3(170, 100, 0), Ball);
		// One more tap wraps from Player B back to Comp 0.
		Tap(400, 460);
		Assert.EndsWith("Comp 0", GUI.shown[0].Split("  [")[0]);
	}

	[Fact]
	public void SideButtonTurnsTheViewAndIsKept() {
		Start();
		// Screen y 20 is GUI y 460, the bottom middle of the screen.
		Tap(400, 20);
		Assert.True(Scene.tenis.cam.transform.position.z > 0);
		Assert.True(Shows("0 Comp      0 : 0      Player A") && Shows("[]"));
		Assert.Contains("MiddleLeft", GUI.shown.First(s => s.StartsWith(" Q. ")));
		Assert.Contains("MiddleRight", GUI.shown.First(s => s.StartsWith(" S.")));
		// The default 1 comes back only for a missing key, so 0 shows the side was written.
		Assert.Equal(0, PlayerPrefs.GetInt("stronaL", 1));
		Restart();
		Assert.True(Scene.tenis.cam.transform.position.z > 0);
	}

	[Fact]
	public void CustomPresetKeepsItsValuesAcrossPresetsAndRestart() {
		Start();
		// Screen y 30 is GUI y 450, near the bottom; x 700 and x 100 pick two presets.
		Tap(50, 460);
		Tap(700, 30);
		// Screen y 365 is GUI y 115, the Timescale row; x 600 is its right half, so five steps up.
		for (int i = 0; i < 5; i++)
			Tap(600, 365);
		// One step down on the Gravity row, GUI y 221.
		Tap(200, 259);
		Tap(400, 460);
		Scene.Do("key Menu");
		Tap(100, 30);
		Assert.StartsWith("+ Timescale:10 ", Row("Timescale"));
		Tap(700, 30);
		Assert.StartsWith("+ Timescale:15 ", Row("Timescale"));
		Assert.StartsWith("+ Gravity:14 ", Row("Gravity"));
		Scene.Do("key Escape");
		Assert.True(Shows("Player A"));
		Restart();
		Scene.Do("key Menu");
		Assert.StartsWith("+ Timescale:15 ", Row("Timescale"));
		Assert.Contains("RGBA(0.000, 1.000", GUI.shown.First(s => s.StartsWith("Custom 2")));
	}

	// Each row steps up on its right half and down on its left, wrapping within its range. The tap on S. does not swing.
	[Fact]
	public void SettingsRowsWrap() {
		Start();
		Tap(50, 460);
		Tap(300, 30);
		// Ten steps down end on 19, so the row wraps from its bottom to its top; one step up from
		// 19 then gives 1.
		for (int i = 0; i < 10; i++)
			Tap(200, 365);
		Assert.StartsWith("+ Timescale:19 ", Row("Timescale"));
		Tap(600, 365);
		Assert.StartsWith("+ Timescale:1 ", Row("Timescale"));
		// Rows lie 53 pixels apart: Difficulty at screen y 312, then Gravity 259, 1.Resistance
		// 206, 2.Resistance 154 and Show dots 101.
		Tap(200, 312);
		Assert.StartsWith("+ Difficulty:9 ", Row("Difficulty"));
		Tap(600, 312);
		Assert.StartsWith("+ Difficulty:1 ", Row("Difficulty"));
		for (int i = 0; i < 5; i++)
			Tap(600, 259);
		Assert.StartsWith("+ Gravity:1 ", Row("Gravity"));
		Tap(600, 206);
		Assert.StartsWith("+ 1.Resistance:1 ", Row("1.Resistance"));
		for (int i = 0; i < 5; i++)
			Tap(200, 154);
		Assert.StartsWith("+ 2.Resistance:19 ", Row("2.Resistance"));
		Tap(200, 101);
		Assert.StartsWith("+ Show dots:0 ", Row("Show dots"));
		Assert.DoesNotContain("sound wRak", Engine.events);
	}

	[Fact]
	public void QStripQuits() {
		Start();
		// GUI (750, 20), the top-right corner.
		Tap(750, 460);
		Assert.Contains("quit", Engine.events);
	}

	[Fact]
	public void AfterGameSharesAndPlaysAgain() {
		Start();
		Game(0, -120);
		// GUI y 50 on the after-game screen; the share event is recorded from the intent the game
		// builds.
		Tap(400, 430);
		Assert.Contains("share android.intent.action.SEND text/plain https://play.google.com/store/apps/details?id=com.MelmeVia.tableTennis", Engine.events);
		Assert.True(Shows("PLAY / AGAIN"));
		// GUI (600, 240), the PLAY AGAIN button.
		Tap(600, 240);
		Assert.True(Shows("Player A      0 : 0"));
		Game(0, -120);
		// Escape on the after-game screen also returns to an empty score.
		Scene.Do("key Escape");
		Assert.True(Shows("Player A      0 : 0"));
	}

	[Fact]
	public void TouchesWaitOneSecondAfterPlayAgain() {
		Start();
		Game(0, -120);
		Tap(600, 240);
		TapBall(-70, 50);
		// Half a second after PLAY AGAIN the serve tap is ignored and the ball has not moved.
		Scene.Do("wait 30");
		Assert.Equal(new Vector3(-170, 100, 0), Ball);
		// Another 30 frames, one second in all, and a tap serves.
		Scene.Do("wait 30");
		TapBall(-70, 50);
		Scene.Do("wait 30");
		Assert.NotEqual(new Vector3(-170, 100, 0), Ball);
	}

	[Fact]
	public void AdIsShownAfterTheGame() {
		Start();
		Engine.events.Clear();
		Game(0, -120);
		Assert.Contains("ad shown", Engine.events);
	}

	[Fact]
	public void RatingPromptOpensTheStoreAfterItsFirst40Frames() {
		// With gier=5 stored, opening settings first shows the rating prompt.
		Start("gier=5");
		Tap(50, 460);
		Assert.True(Shows("DO YOU ENJOY THIS GAME?"));
		// A tap within the prompt's first 40 frames does nothing.
		Tap(200, 240);
		Assert.DoesNotContain("open market://details?id=com.MelmeVia.tableTennis", Engine.events);
		Scene.Do("wait 40");
		Tap(200, 240);
		Assert.Contains("open market://details?id=com.MelmeVia.tableTennis", Engine.events);
		Assert.True(Shows("Close Settings"));
		// Once answered, the prompt stays away after a restart and settings open directly.
		Restart();
		Tap(50, 460);
		Assert.True(Shows("Close Settings"));
	}

	[Fact]
	public void RatingPromptClosesInPortraitAndHidesOffline() {
		// Portrait 480x800: screen y 790 is GUI y 10 and screen y 20 is GUI y 780, the bottom.
		Start("gier=5", 480, 800);
		Tap(30, 790);
		Assert.True(Shows("^ OPEN / "));
		Scene.Do("wait 40");
		Tap(240, 20);
		Assert.True(Shows("Close Settings"));
		Assert.DoesNotContain(Engine.events, e => e.StartsWith("open"));
		Start("gier=5");
		// Set after Start, so the reset in Build does not put reachability back.
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap(50, 460);
		Assert.True(Shows("Close Settings"));
	}
}
