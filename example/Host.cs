// The host: Unity's part for the game's scripts on the stand-in engine. It builds each level in code with the
// values Unity's Inspector would hold, runs the frames at a fixed step, takes the player's input as typed lines
// and tells what the screen and the speakers would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one running game, but the level and the engine's static classes are shared by every Host,
/// so making a new Host or loading a level replaces what an earlier one built.
/// </summary>
public class Host
{
	/// <summary>
	/// Seconds per frame. Time.deltaTime, the clock advance and rigidbody movement all use it, and
	/// "wait N" becomes N / 0.02 frames, so "wait 1.5" runs 75 frames.
	/// </summary>
	const float Step = 0.02f;
	// Every collider is a ball half a unit wide: two touch when their centres are less than a unit apart.
	const float Reach = 1;
	/// <summary>
	/// A non-negative decimal: digits with an optional point and fraction, or a point then digits.
	/// "2", "2." and ".5" match, but "." and "1.2.3" do not. Mouse adds its own optional minus sign
	/// in Grammar.
	/// </summary>
	const string Number = @"(\d+\.?\d*|\.\d+)";
	/// <summary>
	/// Matches the whole line as zero or more commands, each followed by spaces or the end, so an
	/// empty line is valid and plays one frame. Because a matched line always has its numbers after
	/// mouse and wait, Play can read words[++i] without checking bounds.
	/// </summary>
	static readonly Regex Grammar = new Regex($@"^ *(([wasd]|click|right|snooze|mouse -?{Number} -?{Number}|wait {Number})( +|$))*$");
	string level;
	/// <summary>
	/// Scripts that have had Start, so each gets it once. It is cleared on load, and an Instantiate
	/// copy is a new component, so it gets its own Start.
	/// </summary>
	HashSet<Component> started = new HashSet<Component>();
	/// <summary>
	/// Collider pairs in contact at the end of the last frame. Touch compares against it, so
	/// OnTriggerEnter fires only when a pair first comes within Reach.
	/// </summary>
	HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
	/// <summary>
	/// Set only while Menu is loaded. Play clicks it only when it is active in the hierarchy, which
	/// also needs its parent MainMenu to be active.
	/// </summary>
	GameObject snoozeButton;
	Action snoozeClicked;

	public Host(float? musicVolume = null)
	{
		// Makes float.Parse and the F2 formats in Show use a point as the decimal separator,
		// whatever the machine's culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Time.deltaTime = Step;
		AudioSettings.dspTime = 0;
		AudioSource.started.Clear();
		Screen.showCursor = true;
		Screen.lockCursor = false;
		PlayerPrefs.floats.Clear();
		// With no volume given, the key stays unset and PlayerPrefs.GetFloat returns 0 for it.
		if (musicVolume != null)
			PlayerPrefs.floats["musicVolume"] = musicVolume.Value;
		Load("Menu");
	}

	public GameObject Find(string name)
	{
		// Returns the first object with that name in the level, or null. Word prefabs are kept out
		// of the level, so they can't be found this way.
		return GameObject.level.Find(found => found.name == name);
	}

	// A line is a frame, two when it presses a mouse button (down, then up), or N seconds with "wait N";
	// keys are held through it, the mouse moves and the snooze button is clicked in its first frame.
	public string Play(string line)
	{
		// An invalid line runs no frames and leaves the input state as it was.
		if (!Grammar.IsMatch(line))
			return "type w, a, s, d, click, right, snooze, mouse X Y or wait N, several to a line\n";
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The line runs the largest frame count asked for, not the sum. "click wait 0.1" is 5
		// frames with the press in the first one. "wait 0.01" rounds to 0 frames, so it still runs
		// 1.
		int frames = 1;
		bool snooze = false;
		for (int i = 0; i < words.Length; i++)
		{
			switch (words[i])
			{
				// The press lasts only the first frame, because the loop resets buttons after each
				// frame; the second frame stands for the release.
				case "click": Input.buttonsPressed[0] = true; frames = Math.Max(frames, 2); break;
				case "right": Input.buttonsPressed[1] = true; frames = Math.Max(frames, 2); break;
				case "snooze": snooze = true; break;
				// Mouse movement is a per-frame delta like Unity's axes: it applies in the first
				// frame and is zeroed after it.
				case "mouse": Input.mouseX = float.Parse(words[++i]); Input.mouseY = float.Parse(words[++i]); break;
				case "wait": frames = Math.Max(frames, (int)Math.Round(float.Parse(words[++i]) / Step)); break;
				// Only w, a, s or d can reach here after the Grammar check. They are held for
				// every frame of the line and released after it.
				default: Input.heldKeys.Add(words[i]); break;
			}
		}
		for (int frame = 0; frame < frames; frame++)
		{
			// The click comes before the frame's scripts run, and only if the button is visible at
			// that moment.
			if (snooze && frame == 0 && snoozeButton != null && snoozeButton.activeInHierarchy)
				snoozeClicked();
			Frame();
			Input.buttonsPressed = new bool[2];
			Input.mouseX = Input.mouseY = 0;
		}
		Input.heldKeys.Clear();
		return Show();
	}

	/// <summary>
	/// One fixed step runs in this order: Start for new scripts, Update for all of them, rigidbody
	/// movement, trigger checks, the clock advance, and then any level load that was asked for.
	/// </summary>
	void Frame()
	{
		// Checked again for each script, because an earlier script in the same frame may have
		// destroyed or hidden this one's object.
		Func<Component, bool> live = script => GameObject.level.Contains(script.gameObject) && script.gameObject.activeInHierarchy;
		// Taken as the frame starts: an object shown during it starts in the next, Start before its first Update.
		List<Component> scripts = GameObject.level.Where(found => found.activeInHierarchy).SelectMany(found => found.components).Where(part => part is MonoBehaviour).ToList();
		// All Starts in the snapshot run before any Update of this frame.
		foreach (Component script in scripts)
			if (live(script) && started.Add(script))
				script.Call("Start");
		foreach (Component script in scripts)
			if (live(script))
				script.Call("Update");
		// Movement comes after Update, so a velocity set during Update moves the object in the
		// same frame. At 7 units a second that is 0.14 per frame.
		foreach (Rigidbody body in GameObject.level.Select(found => found.GetComponent<Rigidbody>()).Where(body => body != null))
			body.transform.position = body.transform.position + body.velocity * Step;
		Touch();
		// The clock advances after the scripts, so a screen shows the time at the end of its
		// frame; a new Host's first frame shows 0.02.
		AudioSettings.dspTime += Step;
		// A load asked for during the frame waits until the end, so every script still runs its
		// step in the old level.
		if (Application.levelToLoad != null)
			Load(Application.levelToLoad);
	}

	// Each object gets OnTriggerEnter with the other's collider when two enabled colliders come into contact.
	void Touch()
	{
		// Only the first Collider of each active object counts, and a disabled one drops out, so
		// re-enabling it counts as a new contact.
		List<Collider> colliders = GameObject.level.Where(found => found.activeInHierarchy).Select(found => found.GetComponent<Collider>()).Where(collider => collider != null && collider.enabled).ToList();
		HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
		// Each unordered pair is tested once, in level order, so the same two colliders always
		// give the same tuple and the set comparison works.
		for (int i = 0; i < colliders.Count; i++)
			for (int j = i + 1; j < colliders.Count; j++)
				if (Vector3.Distance(colliders[i].transform.position, colliders[j].transform.position) < Reach)
					now.Add((colliders[i], colliders[j]));
		// Pairs already in contact last frame get nothing. A pair that separates and meets again
		// fires again.
		foreach ((Collider one, Collider other) in now.Except(touching).ToList())
		{
			one.gameObject.Send("OnTriggerEnter", other);
			other.gameObject.Send("OnTriggerEnter", one);
		}
		touching = now;
	}

	string Show()
	{
		// dspTime counts only played frames, so it serves as the game clock in the header.
		StringBuilder screen = new StringBuilder($"level {level}, time {AudioSettings.dspTime:F2}\n");
		foreach (GameObject shown in GameObject.level.Where(found => found.activeInHierarchy))
		{
			// Only x and z are printed, since everything lies on the ground plane. A child prints
			// its world position.
			screen.Append($"  {shown.name} at {shown.transform.position.x:F2} {shown.transform.position.z:F2}");
			SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
			Image image = shown.GetComponent<Image>();
			Slider slider = shown.GetComponent<Slider>();
			if (sprite != null)
				screen.Append($", sprite {sprite.sprite.name} alpha {sprite.color.a:F2}");
			if (image != null)
				screen.Append($", image {(image.overrideSprite != null ? image.overrideSprite.name : shown.name)} alpha {image.color.a:F2}");
			if (slider != null)
				screen.Append($", slider {slider.value:F2}");
			screen.Append('\n');
		}
		screen.Append($"  cursor {(Screen.showCursor ? "shown" : "hidden")}, {(Screen.lockCursor ? "locked" : "free")}\n");
		foreach (string sound in AudioSource.started)
			screen.Append($"  sound {sound}\n");
		// Sounds are cleared once shown, so each PlayOneShot appears on one screen only. Music
		// lines are printed every time, for every source with a clip, active or not.
		AudioSource.started.Clear();
		foreach (AudioSource music in GameObject.level.SelectMany(found => found.components).OfType<AudioSource>().Where(source => source.clip != null))
			screen.Append($"  music {music.clip.name} from {music.scheduledTime:F2}, volume {music.volume:F2}\n");
		return screen.ToString();
	}

	void Load(string name)
	{
		// Objects of the old level get no more messages after this. Sounds not yet shown and the
		// input statics are kept.
		GameObject.level.Clear();
		started.Clear();
		touching.Clear();
		snoozeButton = null;
		// Cleared before building; otherwise Frame would load this level again at the end of every
		// frame.
		Application.levelToLoad = null;
		level = name;
		if (name == "Menu")
			BuildMenu();
		else if (name == "Game")
			BuildGame();
		else if (name == "EndGame")
			BuildEndGame();
		else
			throw new ArgumentException("There is no level " + name);
	}

	void BuildMenu()
	{
		// The numbers are clip lengths in seconds and the intro flag and time. The menu test
		// expects MenuIntro from 2.00 and MenuTheme1 from 8.00, six seconds later.
		Music(true, 6, Clip("MenuIntro", 8), Clip("MenuTheme1", 30), Clip("MenuTheme2", 30));
		GameObject menu = Make("Menu", 0, 0);
		IntroScript intro = Add<IntroScript>(menu);
		// The controls screen, slides and main menu are separate top-level objects, so hiding one
		// leaves the others. Only the snooze button is a child, of MainMenu.
		intro.controlsScreen = Make("ControlsScreen", 0, 0);
		Add<Image>(intro.controlsScreen);
		Slides(intro.slide);
		intro.mainMenu = Make("MainMenu", 0, 0);
		Add<Image>(intro.mainMenu);
		MenuScript clock = Add<MenuScript>(menu);
		clock.levelToLoad = "Game";
		// Seven faces, Clock0 to Clock6. The test expects each snooze to show the next face and
		// the seventh to start Game.
		clock.clockFrame = Sprites("Clock", 7);
		snoozeButton = Make("SnoozeButton", 0, 0, intro.mainMenu);
		// Show prints the image's override sprite, which is how the clock face appears on
		// SnoozeButton's line.
		clock.snoozeButton = Add<Button>(snoozeButton);
		clock.snoozeButton.image = Add<Image>(snoozeButton);
		// Play calls this directly for the snooze word, in place of a UI click.
		snoozeClicked = clock.SnoozeClock;
	}

	void BuildGame()
	{
		Music(false, 0, Clip("GameTrack1", 40), Clip("GameTrack2", 50));
		GameScript game = Add<GameScript>(Make("GameScript", 0, 0));
		game.depressionBar = Add<Slider>(Make("DepressionBar", 0, 0));
		// Joseph starts at the origin, which the tests treat as his place when they measure
		// distances.
		game.player = Make("Joseph", 0, 0);
		game.player.tag = "Player";
		Add<Collider>(game.player);
		PlayerAnimator looks = Add<PlayerAnimator>(game.player);
		looks.standingFrame = Sprites("JosephStanding", 2);
		looks.dyingFrame = Sprites("JosephDying", 5);
		Shown(game.player, looks.standingFrame[0]);
		PlayerController joseph = Add<PlayerController>(game.player);
		joseph.aggressiveAttack = Clips("AggressiveAttack", 3);
		joseph.dismissiveAttack = Clips("DismissiveAttack", 3);
		joseph.aggressiveWord = Word("AggressiveWord");
		joseph.dismissiveWord = Word("DismissiveWord");
		GameObject pointer = Make("Pointer", 0, 2);
		Shown(pointer, new Sprite { name = "Pointer" });
		Add<PointerController>(pointer).sensitivity = 2;
		// A child of Joseph, so it moves with him while LookAtObject turns it toward the pointer.
		joseph.firingPoint = Make("FiringPoint", 0, 0, game.player);
		Add<LookAtObject>(joseph.firingPoint).targetObj = pointer.transform;
		// The door is at the room's corner. The door test expects Joseph touching it to load
		// EndGame, and a word touching it not to.
		GameObject door = Make("Door", -5.5f, 4);
		Add<Collider>(door);
		Shown(door, new Sprite { name = "Door" });
		Add<JumpToLevel>(door).levelToLoad = "EndGame";
		// Enemy1 starts 6 ahead at speed 1. The other two start behind, one on each side, at half
		// speed.
		Enemy("Enemy1", 0, 6, 1);
		Enemy("Enemy2", -7, -5, 0.5f);
		Enemy("Enemy3", 7, -5, 0.5f);
	}

	void BuildEndGame()
	{
		EndGameScript end = Add<EndGameScript>(Make("EndGame", 0, 0));
		end.endGameScreen = Make("EndGameScreen", 0, 0);
		Add<Image>(end.endGameScreen);
		Slides(end.slide);
	}

	static void Music(bool intro, float cutIntoIntroTime, params AudioClip[] clips)
	{
		MusicManager music = Add<MusicManager>(Make("MusicManager", 0, 0));
		music.isThereAnIntro = intro;
		music.cutIntoIntroTime = cutIntoIntroTime;
		music.clips = clips;
	}

	// Slides are hidden, and clear, until their script shows them and they fade in.
	static void Slides(GameObject[] slides)
	{
		// Fills the script's own array in place, so the array's length sets how many slides there
		// are; the menu tests see six.
		for (int i = 0; i < slides.Length; i++)
		{
			slides[i] = Make("Slide" + (i + 1), 0, 0);
			Add<Image>(slides[i]).color = new Color(1, 1, 1, 0);
			Add<FadeInAndOut>(slides[i]);
			// A hidden object is left out of Frame's snapshot, so it gets no Start or Update until
			// it is shown.
			slides[i].SetActive(false);
		}
	}

	// A word prefab stands outside the level until Instantiate copies it in.
	static GameObject Word(string name)
	{
		GameObject word = Make(name, 0, 0);
		// Removed right after Make added it, so the prefab never runs, never collides and is never
		// shown. Only its Instantiate copies, named with "(Clone)", join the level.
		GameObject.level.Remove(word);
		Add<Collider>(word);
		Add<Rigidbody>(word);
		Shown(word, new Sprite { name = name });
		Add<WordScript>(word);
		Add<DecayObject>(word).timeToDestroy = 2;
		return word;
	}

	static void Enemy(string name, float x, float z, float moveSpeed)
	{
		// The enemy object holds the controller and collider. Its sprite and animator sit on a
		// child at the same spot, so the sprite moves with the enemy but can be hidden alone.
		GameObject enemy = Make(name, x, z);
		enemy.tag = "Enemy";
		Add<Collider>(enemy);
		EnemyController controller = Add<EnemyController>(enemy);
		controller.moveSpeed = moveSpeed;
		controller.angerSfx = Clip("Angry");
		controller.huggerDeathSfx = Clip("HuggerDeath");
		controller.strikerDeathSfx = Clip("StrikerDeath");
		GameObject sprite = Make(name + "Sprite", x, z, enemy);
		EnemyAnimator looks = Add<EnemyAnimator>(sprite);
		looks.walkingFrame = Sprites("EnemyWalking", 2);
		looks.strikerFrame = Sprites("Striker", 2);
		looks.huggerFrame = Sprites("Hugger", 2);
		looks.strikeAttackFrame = Sprites("StrikeAttack", 2);
		looks.hugAttackFrame = Sprites("HugAttack", 2);
		looks.meanAttack = Clips("MeanLine", 3);
		looks.niceAttack = Clips("NiceLine", 3);
		Shown(sprite, looks.walkingFrame[0]);
	}

	static GameObject Make(string name, float x, float z, GameObject parent = null)
	{
		// Every object joins the level as it is made, at y 0. Setting the parent after placing it
		// keeps its world position.
		GameObject made = new GameObject(name);
		made.transform.position = new Vector3(x, 0, z);
		if (parent != null)
			made.transform.parent = parent.transform;
		return made;
	}

	static T Add<T>(GameObject to) where T : Component
	{
		// Goes through AddComponent by class name, so components named by RequireComponent are
		// added first.
		return (T)to.AddComponent(typeof(T).FullName);
	}

	static void Shown(GameObject to, Sprite sprite)
	{
		Add<SpriteRenderer>(to).sprite = sprite;
	}

	static Sprite[] Sprites(string name, int count)
	{
		// Names run from name0 to name(count-1): Sprites("Clock", 7) gives Clock0 to Clock6.
		return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
	}

	static AudioClip Clip(string name, float length = 1)
	{
		return new AudioClip { name = name, length = length };
	}

	static AudioClip[] Clips(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => Clip(name + i)).ToArray();
	}
}

static class Program
{
	// dotnet run --project example [-- --musicVolume V]: shows the first frame of Menu, then plays a line a frame.
	static void Main(string[] args)
	{
		// Only the exact pair --musicVolume V sets the volume; other arguments are ignored, and a
		// V that isn't a number throws.
		Host host = new Host(args.Length == 2 && args[0] == "--musicVolume" ? float.Parse(args[1], CultureInfo.InvariantCulture) : null);
		Console.Write(host.Play(""));
		string line;
		// Reads until input ends. Each line is one Play, and an invalid line prints the usage
		// text.
		while ((line = Console.ReadLine()) != null)
			Console.Write(host.Play(line));
	}
}
