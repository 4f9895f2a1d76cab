// Each test plays the game through the host as a player does, and reads what the host shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// xUnit runs a class's tests one at a time, and these need that, since every Host shares
/// GameObject.level and the other engine statics.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Takes a fresh Host into Game: one frame, six clicks through the slides to the main menu,
	/// then seven snoozes with the last loading Game, and one more frame so that Game's scripts
	/// have had Start.
	/// </summary>
	static Host StartGame(float? musicVolume = null)
	{
		Host host = new Host(musicVolume);
		host.Play("");
		for (int i = 0; i < 6; i++)
			host.Play("click");
		for (int i = 0; i < 7; i++)
			host.Play("snooze");
		host.Play("");
		return host;
	}

	/// <summary>
	/// Repeats the line until the check passes, at most 2001 plays, and returns the last screen
	/// either way; a test that never gets there fails on its next assertion.
	/// </summary>
	static string PlayUntil(Host host, string line, Func<string, bool> done)
	{
		string screen = host.Play(line);
		for (int i = 0; i < 2000 && !done(screen); i++)
			screen = host.Play(line);
		return screen;
	}

	static string UntilGameOver(Host host)
	{
		return PlayUntil(host, "", screen => Number(screen, "DepressionBar", "slider") >= 100);
	}

	// The line the host shows for an object, or null when it is not shown.
	static string Shown(string screen, string name)
	{
		// Matching the two-space indent and " at " picks the exact name, so Enemy1 does not match
		// Enemy1Sprite's line.
		return screen.Split('\n').FirstOrDefault(line => line.StartsWith("  " + name + " at "));
	}

	static float Number(string screen, string name, string label)
	{
		// Throws when the object isn't shown, because Shown then gives null to Regex.Match.
		return float.Parse(Regex.Match(Shown(screen, name), label + " (-?[\\d.]+)").Groups[1].Value);
	}

	static float[] At(string screen, string name)
	{
		Match at = Regex.Match(Shown(screen, name), "at (-?[\\d.]+) (-?[\\d.]+)");
		return new[] { float.Parse(at.Groups[1].Value), float.Parse(at.Groups[2].Value) };
	}

	static float FromJoseph(float[] at)
	{
		// Distance from the origin on the ground plane, taken as Joseph's place while he hasn't
		// moved.
		return (float)Math.Sqrt(at[0] * at[0] + at[1] * at[1]);
	}

	static string Sprite(string screen, string name)
	{
		return Regex.Match(Shown(screen, name), "sprite (\\w+)").Groups[1].Value;
	}

	// The sprites an object shows frame by frame, and how often they change.
	static int Changes(Host host, string name, int frames, params string[] looks)
	{
		// Samples one empty frame at a time. The set of sprites seen, sorted, must equal looks, so
		// looks must be given in sorted order.
		List<string> shown = Enumerable.Range(0, frames).Select(frame => Sprite(host.Play(""), name)).ToList();
		Assert.Equal(looks, shown.Distinct().OrderBy(look => look));
		// Counts neighbouring samples that differ: A A B B A gives 2.
		return shown.Zip(shown.Skip(1), (before, after) => before != after).Count(changed => changed);
	}

	static void MakeEnemy1(Host host, string kind)
	{
		host.Find("Enemy1").GetComponent<EnemyController>().huggerOrStriker = kind;
	}

	[Fact]
	public void IntroSlidesFadeInOneAClickThenTheMainMenuShows()
	{
		Host host = new Host();
		string screen = host.Play("");
		Assert.NotNull(Shown(screen, "ControlsScreen"));
		// The first slide is shown in the first frame but still at alpha 0.
		Assert.Equal(0, Number(screen, "Slide1", "alpha"));
		Assert.Null(Shown(screen, "MainMenu"));
		for (int slide = 2; slide <= 6; slide++)
		{
			screen = host.Play("click");
			Assert.Equal(0, Number(screen, "Slide" + slide, "alpha"));
			Assert.True(Number(screen, "Slide" + (slide - 1), "alpha") > 0);
		}
		screen = host.Play("click");
		Assert.NotNull(Shown(screen, "MainMenu"));
		Assert.Null(Shown(screen, "ControlsScreen"));
		Assert.DoesNotContain("Slide", screen);
	}

	[Fact]
	public void EachSnoozeShowsTheNextClockFaceAndTheSeventhStartsTheGame()
	{
		Host host = new Host();
		host.Play("");
		// This snooze comes before the main menu is visible, so Play skips it and the faces still
		// count from Clock1.
		host.Play("snooze");
		for (int i = 0; i < 6; i++)
			host.Play("click");
		for (int face = 1; face <= 6; face++)
			Assert.Contains("SnoozeButton at 0.00 0.00, image Clock" + face + " ", host.Play("snooze"));
		Assert.StartsWith("level Game", host.Play("snooze"));
	}

	[Fact]
	public void MenuMusicPlaysTheIntroThenLoopsTheOtherClipsOnAlternateSources()
	{
		// Each screen ends half a second before the next clip starts: at 1.50, 7.50, 37.50 and
		// 67.50, against the starts at 2, 8, 38 and 68. Every clip is therefore shown scheduled
		// ahead of time.
		Host host = new Host(0.5f);
		Assert.Contains("music MenuIntro from 2.00, volume 0.50", host.Play("wait 1.5"));
		string screen = host.Play("wait 6");
		Assert.Contains("music MenuIntro from 2.00", screen);
		Assert.Contains("music MenuTheme1 from 8.00, volume 0.50", screen);
		Assert.Contains("music MenuTheme2 from 38.00", host.Play("wait 30"));
		screen = host.Play("wait 30");
		Assert.Contains("music MenuTheme2 from 38.00", screen);
		Assert.Contains("music MenuTheme1 from 68.00", screen);
	}

	[Fact]
	public void GameMusicStartsFromTheFirstClipAndBadSettingsAreLogged()
	{
		TextWriter log = Console.Error;
		StringWriter logged = new StringWriter();
		// Debug.Log writes to standard error, so this captures the manager's messages; the finally
		// restores it even when an assertion fails.
		Console.SetError(logged);
		try
		{
			Host host = StartGame(2);
			host.Find("MusicManager").GetComponent<MusicManager>().randomiseClips = true;
			Assert.Contains("music GameTrack1 from 2.40, volume 1.00", host.Play("wait 2"));
		}
		finally
		{
			Console.SetError(log);
		}
		Assert.Contains("MUSIC MANAGER ERROR: There is no variable called musicVolume", logged.ToString());
		Assert.Contains("MUSIC MANAGER ERROR: The Randomise feature currently does not work.", logged.ToString());
	}

	[Fact]
	public void EnemiesFillTheDepressionBarAndEndGameLoadsFiveSecondsAfterItIsFull()
	{
		Host host = StartGame();
		Assert.Equal(0, Number(host.Play("wait 3"), "DepressionBar", "slider"));
		string screen = UntilGameOver(host);
		Assert.Contains("cursor shown, free", screen);
		float[] joseph = At(screen, "Joseph");
		float[] enemy = At(screen, "Enemy1");
		// After game over, the test expects input to stop moving Joseph and the enemies to stop
		// too.
		screen = host.Play("d wait 1");
		Assert.Equal(joseph, At(screen, "Joseph"));
		Assert.Equal(enemy, At(screen, "Enemy1"));
		Assert.StartsWith("EnemyWalking", Sprite(screen, "Enemy1Sprite"));
		// 1 + 3.8 + 0.2 seconds puts the EndGame load five seconds after the frame in which the
		// bar filled.
		Assert.StartsWith("level Game", host.Play("wait 3.8"));
		Assert.StartsWith("level EndGame", host.Play("wait 0.2"));
	}

	[Fact]
	public void JosephWalksWithWasdWithinTheRoom()
	{
		Host host = StartGame();
		// Opposite keys cancel. Movement shows a frame late: 0.06 after one frame of w, which is 3
		// units a second. The room limits are ±5 in x and ±4 in z.
		host.Play("w s a d");
		Assert.Equal(new[] { 0f, 0f }, At(host.Play("w"), "Joseph"));
		Assert.Equal(new[] { 0f, 0.06f }, At(host.Play(""), "Joseph"));
		Assert.Equal(new[] { 5f, 4f }, At(host.Play("w d wait 2"), "Joseph"));
		Assert.Equal(new[] { -5f, -4f }, At(host.Play("s a wait 3.5"), "Joseph"));
	}

	[Fact]
	public void MouseMovesThePointerWithinTheRoomAndTheFiringPointFacesIt()
	{
		Host host = StartGame();
		string screen = host.Play("mouse 10 -5 wait 0.1");
		Assert.Equal(new[] { 2f, 1f }, At(screen, "Pointer"));
		Assert.Contains("cursor hidden, locked", screen);
		// Both lines fail Number in Grammar, so they print the usage text and run no frame.
		Assert.StartsWith("type w", host.Play("mouse . 1"));
		Assert.StartsWith("type w", host.Play("wait 1.2.3"));
		for (int i = 0; i < 8; i++)
			screen = host.Play("mouse 4 4 wait 0.1");
		Assert.Equal(new[] { 6.5f, 4.9f }, At(screen, "Pointer"));
		host.Play("click");
		float[] word = At(host.Play("wait 0.5"), "AggressiveWord(Clone)");
		// atan2(6.5, 4.9) is about 53.0 degrees from z toward x, so the word is expected to fly
		// straight at the pointer.
		Assert.InRange(Math.Atan2(word[0], word[1]) * 180 / Math.PI, 52.5, 54.5);
	}

	[Fact]
	public void ClicksFireWordsThatFlyAndDecay()
	{
		Host host = StartGame();
		string screen = host.Play("click");
		Assert.Matches("sound AggressiveAttack[0-2] on Joseph", screen);
		// Words fly at 7 units a second, 0.14 a frame.
		Assert.Equal(new[] { 0f, 0.14f }, At(screen, "AggressiveWord(Clone)"));
		// A right click this soon after the click is expected to fire nothing.
		Assert.Null(Shown(host.Play("right wait 0.4"), "DismissiveWord(Clone)"));
		host.Play("wait 0.1");
		screen = host.Play("right");
		Assert.Matches("sound DismissiveAttack[0-2] on Joseph", screen);
		Assert.NotNull(Shown(screen, "DismissiveWord(Clone)"));
		float flown = At(host.Play("wait 1"), "AggressiveWord(Clone)")[1] - At(screen, "AggressiveWord(Clone)")[1];
		// One second is 50 frames of 0.14 units; the check allows one decimal place.
		Assert.Equal(7, flown, 1);
		screen = host.Play("wait 0.5");
		Assert.Null(Shown(screen, "AggressiveWord(Clone)"));
		Assert.NotNull(Shown(screen, "DismissiveWord(Clone)"));
	}

	[Theory]
	[InlineData("Striker", "click", "StrikerDeath", 0)]
	[InlineData("Hugger", "right", "HuggerDeath", 0)]
	[InlineData("Striker", "right", "Angry", 20)]
	[InlineData("Hugger", "click", "", 30)]
	public void TheRightWordDefeatsAnEnemyAndTheWrongOneAngersIt(string kind, string word, string sound, float depression)
	{
		Host host = StartGame();
		MakeEnemy1(host, kind);
		host.Play(word);
		string hit = host.Play("wait 0.8");
		// With no match the group reads "", which is what the wrong word on a hugger is expected
		// to give.
		Assert.Equal(sound, Regex.Match(hit, "sound (\\w+) on Enemy1\n").Groups[1].Value);
		float bar = Number(hit, "DepressionBar", "slider");
		Assert.InRange(bar, depression - 1, depression);
		string later = host.Play("wait 1");
		// The bar is expected to drop one point a second, but not below 0.
		Assert.Equal(Math.Max(bar - 1, 0), Number(later, "DepressionBar", "slider"), 1);
		// A defeated enemy's sprite is expected to be half-faded on the hit and gone a second
		// later, while Enemy1 itself stays put. An angered one is expected to come 2 units closer
		// in that second, twice its moveSpeed.
		if (depression == 0)
		{
			Assert.InRange(Number(hit, "Enemy1Sprite", "alpha"), 0.01f, 0.99f);
			Assert.Null(Shown(later, "Enemy1Sprite"));
			Assert.Equal(At(hit, "Enemy1"), At(later, "Enemy1"));
		}
		else
			Assert.Equal(2, At(hit, "Enemy1")[1] - At(later, "Enemy1")[1], 1);
	}

	[Fact]
	public void EnemiesWalkStraightAtJosephAndStopShortOfHim()
	{
		Host host = StartGame();
		float[] start = At(host.Play(""), "Enemy2");
		float[] later = At(host.Play("wait 2"), "Enemy2");
		// Enemy2 at speed 0.5 covers 1 unit in 2 seconds, and its x over z ratio stays the same,
		// so it walks straight in.
		Assert.Equal(1, FromJoseph(start) - FromJoseph(later), 1);
		Assert.Equal(start[0] / start[1], later[0] / later[1], 2);
		// Enemy1 is expected to stop about 1.3 from Joseph, outside the collider reach of 1.
		Assert.Equal(1.3, FromJoseph(At(host.Play("wait 5"), "Enemy1")), 1);
	}

	[Theory]
	[InlineData("Striker", "StrikeAttack", "MeanLine", 4)]
	[InlineData("Hugger", "HugAttack", "NiceLine", 2)]
	public void EnemiesShowTheirKindUpCloseThenAttack(string kind, string attack, string line, float hurt)
	{
		Host host = StartGame();
		MakeEnemy1(host, kind);
		Assert.StartsWith("EnemyWalking", Sprite(host.Play("wait 2.5"), "Enemy1Sprite"));
		Assert.StartsWith(kind, Sprite(host.Play("wait 1"), "Enemy1Sprite"));
		string screen = host.Play("wait 1.5");
		Assert.StartsWith(attack, Sprite(screen, "Enemy1Sprite"));
		Assert.Matches("sound " + line + "[0-2] on Enemy1Sprite", screen);
		float bar = Number(screen, "DepressionBar", "slider");
		screen = host.Play("wait 1");
		Assert.DoesNotContain("sound " + line, screen);
		Assert.InRange(Number(screen, "DepressionBar", "slider") - bar, hurt * 7, hurt * 10);
	}

	[Fact]
	public void JosephStandsInTurnsThenDiesFrameByFrame()
	{
		Host host = StartGame();
		Assert.InRange(Changes(host, "Joseph", 30, "JosephStanding0", "JosephStanding1"), 4, 6);
		UntilGameOver(host);
		Assert.Equal("JosephDying0", Sprite(host.Play("wait 0.3"), "Joseph"));
		foreach (int frame in new[] { 2, 3, 4 })
			Assert.Equal("JosephDying" + frame, Sprite(host.Play("wait 0.5"), "Joseph"));
		host.Play("wait 0.5");
		// After dying, the last two frames are expected to alternate like the standing ones.
		Assert.InRange(Changes(host, "Joseph", 30, "JosephDying3", "JosephDying4"), 4, 6);
	}

	[Fact]
	public void JosephWalkingIntoTheDoorLoadsItsLevelButAWordDoesNot()
	{
		Host host = StartGame();
		// Aims far to the left, so the word passes the door at x -5.5 without loading EndGame.
		host.Play("mouse -13.75 0 wait 0.1");
		host.Play("click");
		string screen = host.Play("wait 1.5");
		Assert.StartsWith("level Game", screen);
		Assert.True(At(screen, "AggressiveWord(Clone)")[0] < -6);
		// Up and left for 2.5 seconds takes Joseph to the corner at -5, 4, half a unit from the
		// door, which is within reach.
		Assert.StartsWith("level EndGame", host.Play("a w wait 2.5"));
	}

	[Fact]
	public void EndSlidesShowOneAClickThenTheMenuStartsAgain()
	{
		Host host = StartGame();
		// Holds a and w until the load, so the next screen is EndGame's first frame.
		PlayUntil(host, "a w", screen => screen.StartsWith("level EndGame"));
		string shown = host.Play("");
		Assert.NotNull(Shown(shown, "EndGameScreen"));
		Assert.Equal(0, Number(shown, "Slide1", "alpha"));
		Assert.True(Number(host.Play("wait 0.5"), "Slide1", "alpha") > 0);
		Assert.Equal(0, Number(host.Play("click"), "Slide2", "alpha"));
		shown = host.Play("click");
		// The second click ends the slides and loads Menu, which builds its slides again.
		Assert.StartsWith("level Menu", shown);
		Assert.NotNull(Shown(shown, "Slide1"));
	}
}
