// The start: does the host's part that Unity would do. It loads the scene "MainGame", runs its
// frames and feeds it a player's typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host {

	/// <summary>
	/// The static constructor runs before Main does, so the builder for "MainGame" is registered
	/// before Load asks for that level.
	/// </summary>
	static Host() {
		Application.AddLevel("MainGame", Scene.BuildMainGame);
	}

	/// <summary>One frame loads the scene, the next starts it.</summary>
	public static void Load() {
		// LoadLevel only records the name. The first frame runs Start and Update over nothing, and
		// at its end builds the scene and wakes whatever is active. The second frame calls their
		// Start.
		Application.LoadLevel("MainGame");
		Engine.Frame();
		Engine.Frame();
	}

	public static void Wait(float seconds) {
		// The frame count comes from the unscaled frame time, so a game that sets Time.timeScale
		// does not stretch the wait. For example, 1 second at 0.02 gives 50 frames. 0.01 gives
		// 0.5, which Math.Round takes to 0, so no frame runs.
		for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++) Engine.Frame();
	}

	public static void Press(float x, float y) {
		// The pointer moves before the key goes down, so the frame that sees GetKeyDown(Mouse0)
		// already has the new position. Pressing while the button is still held raises no new down
		// event.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Frame();
	}

	public static void Drag(float x, float y) {
		// The button state is left as it is, so this is a drag only between a press and a release.
		Input.mousePosition = new Vector3(x, y, 0);
		Engine.Frame();
	}

	public static void Release() {
		Input.SetKey(KeyCode.Mouse0, false);
		Engine.Frame();
	}

	/// <summary>Taps the showing button that sends the message; false when none is showing.</summary>
	public static bool Click(string message) {
		// Showing walks the roots depth-first and keeps only objects active in the hierarchy.
		// Hidden menus are skipped, and when two showing buttons send the same message, the first
		// one met wins.
		Button button = Showing().Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.message == message);
		if (button == null) return false;
		// The message goes to the button's target, not to the button's own object. The frame that
		// follows lets any Update or coroutine react before the next command.
		button.target.SendMessage(message);
		Engine.Frame();
		return true;
	}

	/// <summary>Holds the key for one frame.</summary>
	public static void Key(KeyCode key) {
		Input.SetKey(key, true);
		Engine.Frame();
		// The release comes after the frame, so its GetKeyUp is seen by whatever frame the next
		// command runs.
		Input.SetKey(key, false);
	}

	/// <summary>Every active object under its parent, with its position and what the stand-ins hold.</summary>
	public static string Look() {
		StringBuilder text = new StringBuilder();
		foreach (GameObject root in Engine.Roots()) {
			// An inactive object is skipped together with its subtree, both here and in Describe.
			// Checking activeSelf is then enough to list only what is showing.
			if (root.activeSelf) Describe(root, 0, text);
		}
		return text.ToString();
	}

	static IEnumerable<GameObject> Showing() {
		return Engine.Roots().SelectMany(Tree).Where(o => o.activeInHierarchy);
	}

	static IEnumerable<GameObject> Tree(GameObject o) {
		return new[] { o }.Concat(o.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));
	}

	static void Describe(GameObject o, int depth, StringBuilder text) {
		Vector3 position = o.transform.position;
		text.Append(' ', depth * 2).Append(o.name).Append(" (").Append(Number(position.x)).Append(", ").Append(Number(position.y)).Append(')');
		tk2dTextMesh mesh = o.GetComponent<tk2dTextMesh>();
		if (mesh != null) text.Append(" text \"").Append(mesh.text).Append('"').Append(Alpha(mesh.color));
		tk2dBaseSprite sprite = o.GetComponent<tk2dBaseSprite>();
		if (sprite != null && sprite.spriteName != null) text.Append(" sprite ").Append(sprite.spriteName);
		if (sprite != null) text.Append(Alpha(sprite.color));
		Vector3 scale = o.transform.localScale;
		// Scale and angle are compared after formatting, so a value that rounds to 1 or 0 at two
		// decimals is left out.
		if (Number(scale.x) != "1" || Number(scale.y) != "1") text.Append(" scale (").Append(Number(scale.x)).Append(", ").Append(Number(scale.y)).Append(')');
		if (Number(o.transform.eulerAngles.z) != "0") text.Append(" angle ").Append(Number(o.transform.eulerAngles.z));
		AudioSource audio = o.GetComponent<AudioSource>();
		if (audio != null) {
			text.Append(" audio ").Append(audio.clip == null ? "none" : audio.clip.name).Append(" volume ").Append(Number(audio.volume));
			if (audio.isPlaying) text.Append(" playing");
		}
		text.AppendLine();
		foreach (Transform child in o.transform) {
			if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, text);
		}
	}

	static string Alpha(Color color) {
		return color.a < 1 ? " alpha " + Number(color.a) : "";
	}

	static string Number(float value) {
		// "0.##" gives at most two decimals and no trailing zeros, for example 3 prints as "3" and
		// 2.5 as "2.5". The invariant culture keeps the dot as the separator.
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static float Number(string word) {
		// Text that is not a number throws FormatException, which Main reports as a line it could
		// not read.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Main() {
		Load();
		string line;
		// Reading stops at the end of input, or after any command whose frames led the game to
		// call Application.Quit.
		while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try {
				switch (words[0]) {
					case "wait": Wait(Number(words[1])); break;
					case "press": Press(Number(words[1]), Number(words[2])); break;
					case "drag": Drag(Number(words[1]), Number(words[2])); break;
					case "release": Release(); break;
					case "click":
						if (!Click(words[1])) Console.WriteLine("no button that sends " + words[1] + " is showing");
						break;
					// An unknown key name throws ArgumentException, and a missing word throws
					// IndexOutOfRangeException. Both are caught below.
					case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
					case "look": Console.Write(Look()); break;
					case "quit": return;
					default: Console.WriteLine("commands: wait S, press X Y, drag X Y, release, click MESSAGE, key Escape, look, quit"); break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine("could not read: " + line);
			}
		}
	}
}
