/*
 * Runs the conversation scene from typed input. Begin seeds the shared state and builds the
 * objects tint is wired to. Run turns each typed line into frames of the Engine loop. Screen reads
 * back the speaker, line and sprites, or the moves and willingness, or the scene that was loaded.
 * Talk stores what it builds in static fields, so Run and Screen see the latest conversation, and
 * Begin must run before either.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// Does Unity's part: builds the conversation scene as the editor holds it, turns typed words
// into frames and prints what the screen shows.
public static class Example
{
	/// <summary>
	/// Public so a test can show the lose screen directly. Every Talk replaces the objects all
	/// these fields hold.
	/// </summary>
	public static GameObject LoseScreen;
	static GameObject DialoguePanel;
	static GameObject Moves;
	static GameObject Inventory;
	static Text text;
	static Text Name;
	static Text[] moves;
	static Button[] buttons;
	static Button Leave;
	static Dictionary<string, Button> allies;
	static SpriteRenderer sr;
	static SpriteRenderer sr2;
	static Slider Willingness;

	static void Main(string[] args)
	{
		// The first argument is required and names who to talk to; any further ones become
		// SpokenTo, so "Bill Maria" starts Bill's conversation with Maria already recruited.
		Console.WriteLine(Begin(args[0], args.Skip(1).ToArray()));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Run(line));
		}
	}

	// What the location scene does before it loads the conversation.
	public static string Begin(string name, params string[] spokenTo)
	{
		ConstantTalking.Location = "Town";
		ConstantTalking.SpokenTo = new List<string>(spokenTo);
		Talk(name);
		return Screen();
	}

	static void Talk(string name)
	{
		ConstantTalking.TalkingTo = name;
		SceneManager.LoadScene("Talking");
		// LoadScene hides the previous conversation's objects and records "Talking". Clearing the
		// name here lets Screen show this conversation, so a non-null value later means the game
		// loaded another scene.
		Engine.loadedScene = null;
		GameObject talking = new GameObject("Talking");
		GameObject character1 = Child("character1", talking);
		sr = character1.AddComponent<SpriteRenderer>();
		tint script = character1.AddComponent<tint>();
		character1.AddComponent<CombatHandling>();
		script.sr2 = sr2 = Child("character2", talking).AddComponent<SpriteRenderer>();
		script.audioSource = talking.AddComponent<AudioSource>();
		script.sound = new AudioClip();
		script.victory = new AudioClip();
		script.DialoguePanel = DialoguePanel = new GameObject("DialoguePanel");
		script.text = text = Child("text", DialoguePanel).AddComponent<Text>();
		script.Name = Name = Child("Name", DialoguePanel).AddComponent<Text>();
		script.Moves = Moves = Hidden("Moves");
		buttons = new Button[4];
		moves = new Text[4];
		// Each button sits under the hidden Moves, so a click on "1" to "4" reaches no listener
		// until Moves is shown.
		for (int i = 0; i < 4; i++)
		{
			buttons[i] = Child("button" + (i + 1), Moves).AddComponent<Button>();
			moves[i] = Child("move" + (i + 1), buttons[i].gameObject).AddComponent<Text>();
		}
		script.button1 = buttons[0];
		script.button2 = buttons[1];
		script.button3 = buttons[2];
		script.button4 = buttons[3];
		script.move1 = moves[0];
		script.move2 = moves[1];
		script.move3 = moves[2];
		script.move4 = moves[3];
		script.Leave = Leave = new GameObject("Leave").AddComponent<Button>();
		Inventory = Hidden("Inventory");
		allies = new Dictionary<string, Button>();
		// Ally buttons hang under the hidden Inventory, so an ally name has effect only after
		// "inventory" has shown it, earlier in the same line or before.
		foreach (string ally in new[] { "Guy", "Maria", "Lacey", "Martin", "Bill", "Chad", "Plant" })
		{
			allies[ally] = Child(ally + "Inventory", Inventory).AddComponent<Button>();
		}
		script.GuyInventory = allies["Guy"];
		script.MariaInventory = allies["Maria"];
		script.LaceyInventory = allies["Lacey"];
		script.MartinInventory = allies["Martin"];
		script.BillInventory = allies["Bill"];
		script.ChadInventory = allies["Chad"];
		script.PlantInventory = allies["Plant"];
		script.LoseScreen = LoseScreen = Hidden("LoseScreen");
		script.endslider = Hidden("endslider");
		script.Willingness = Willingness = new GameObject("Willingness").AddComponent<Slider>();
		script.ChadSprites = Sprites("Chad");
		script.LaceySprites = Sprites("Lacey");
		script.MariaSprites = Sprites("Maria");
		script.PlantSprites = Sprites("Plant");
		script.MartinSprites = Sprites("Martin");
		script.GuySprites = Sprites("Guy");
		script.BillSprites = Sprites("Bill");
		script.FungySprites = Sprites("Fungy");
		script.GovCorpSprites = Sprites("GovCorp");
		// One frame lets the new behaviours run Start before any typed key, so the screen Begin
		// returns already reflects it.
		Engine.Frame(null);
	}

	// Each word is one frame's input; then frames run for one second and until no line is typing.
	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < words.Length; i++)
		{
			// "talk" takes the next word as a name and runs no frame for either; a trailing "talk"
			// falls through as a plain key.
			if (words[i] == "talk" && i + 1 < words.Length)
			{
				Talk(words[++i]);
				continue;
			}
			if (words[i] == "inventory")
			{
				Inventory.SetActive(true);
			}
			else if (words[i] == "leave")
			{
				Leave.Click();
			}
			else if (allies.ContainsKey(words[i]))
			{
				allies[words[i]].Click();
			}
			else if (words[i].Length == 1 && words[i][0] >= '1' && words[i][0] <= '4')
			{
				buttons[words[i][0] - '1'].Click();
			}
			// Every word also becomes this frame's key, which is how "space" and "return" reach
			// Input.GetKeyDown; a click runs its listeners before this frame's Updates.
			Engine.Frame(words[i]);
		}
		// Sixty frames is one second at 1/60 per frame. Typing sees only the current scene's
		// coroutines, so after a scene load the loop stops at 60.
		for (int frame = 0; frame < 60 || Engine.Typing; frame++)
		{
			Engine.Frame(null);
		}
		return Screen();
	}

	public static string Screen()
	{
		if (Engine.loadedScene != null)
		{
			return "scene: " + Engine.loadedScene;
		}
		if (DialoguePanel.activeSelf)
		{
			return Name.text + ": " + text.text + " [" + sr.sprite?.name + " | " + sr2.sprite?.name + "]";
		}
		// A non-interactable button is marked used, and willingness prints with two decimals, e.g.
		// 0.12.
		return "moves: " + string.Join(", ", Enumerable.Range(0, 4).Select(i => (i + 1) + " " + moves[i].text + (buttons[i].interactable ? "" : " (used)"))) + " | willingness " + Willingness.value.ToString("0.00");
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject Hidden(string name)
	{
		GameObject hidden = new GameObject(name);
		hidden.SetActive(false);
		return hidden;
	}

	// Blank placeholders for the missing art, six a character as tint's sprite indices need.
	static Sprite[] Sprites(string who)
	{
		// Names run from "Guy 0" to "Guy 5", and Screen prints whichever one a renderer holds.
		return Enumerable.Range(0, 6).Select(i => new Sprite { name = who + " " + i }).ToArray();
	}
}
