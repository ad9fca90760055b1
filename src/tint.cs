/*
 * Runs one persuasion encounter in a Unity scene. Start picks the partner from
 * ConstantTalking.TalkingTo, loads that partner's script file from StreamingAssets and wires the
 * move and inventory buttons. Update then walks the loaded lines one space press at a time.
 * All-caps tag lines set the speaker, pose, move buttons, counters or next file, and every other
 * line is typed letter by letter through TypeText. When a file runs out, the code opens the
 * four-move panel, plays a win that adds the partner to ConstantTalking.SpokenTo, or passes a loss
 * to Lose. The move and inventory handlers load a new file and call ReturnToDialogue, so dialogue
 * and move choice alternate through shared fields such as CurrentFilename, dialogueCurrentPos and
 * counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class tint : MonoBehaviour
{
	public float letterPause = 0.001f;
	string whomst;
	/// <summary>
	/// Sprite slot chosen by the emotion tag of the current step, used to index whichever array is
	/// showing the speaker.
	/// </summary>
	int spriteIndex;
	/// <summary>
	/// FAX and EMP count the FAX and EMP tag lines seen in this scene. Only Start resets them, so
	/// they carry across files, and DECIDEFAX and DECIDEEMP test each for exactly 2.
	/// </summary>
	int FAX;
	int EMP;
	/// <summary>
	/// Value the Willingness slider climbs toward in Update. Only IncrementProgress sets it.
	/// </summary>
	float target;
	/// <summary>
	/// Parent of this object. A space press advances dialogue only while this parent is active.
	/// </summary>
	GameObject talking;
	/// <summary>
	/// When true, Update advances one step without a space press. ReturnToDialogue sets it so a
	/// newly loaded file shows its first line at once.
	/// </summary>
	bool Next;
	public AudioSource audioSource;
	public GameObject main;
	public GameObject DialoguePanel;
	public GameObject Moves;
	public GameObject LoseScreen;
	public Sprite[] ChadSprites;
	public Sprite[] LaceySprites;
	public Sprite[] MariaSprites;
	public Sprite[] PlantSprites;
	public Sprite[] MartinSprites;
	public Sprite[] GuySprites;
	public Sprite[] BillSprites;
	public Sprite[] FungySprites;
	public Sprite[] GovCorpSprites;
	public Button ChadInventory;
	public Button MariaInventory;
	public Button LaceyInventory;
	public Button MartinInventory;
	public Button GuyInventory;
	public Button BillInventory;
	public Button PlantInventory;
	/// <summary>
	/// Found by name in Start. The original colour and scale are stored so every pose can reset
	/// them.
	/// </summary>
	GameObject character1;
	Color original1;
	Color tinted1;
	Vector3 scale1;
	GameObject character2;
	Color original2;
	Color tinted2;
	Vector3 scale2;
	/// <summary>
	/// Line count of CharacterDialogue. When dialogueCurrentPos reaches it, the file counts as
	/// finished.
	/// </summary>
	int dialogueTracker;
	int dialogueCurrentPos;
	/// <summary>
	/// Speaker parity: odd shows the partner and even shows CurrentTalking. It rises by one per
	/// shown line, and FUNGY or NOTFUNGY tags reset it to 0 or 1.
	/// </summary>
	int counter;
	int EndDialogue;
	bool finished;
	bool first;
	bool TrueFinish;
	bool Won;
	/// <summary>
	/// Renderer on this object. It shows Character2Sprites, while sr2 shows Character1Sprites.
	/// </summary>
	SpriteRenderer sr;
	public SpriteRenderer sr2;
	public Text text;
	string[] CharacterDialogue;
	public Text move1;
	public Text move2;
	public Text move3;
	public Text move4;
	public Text Name;
	public Button button1;
	public Button button2;
	public Button button3;
	public Button button4;
	public Button Leave;
	/// <summary>
	/// File names filled in Start. CurrentFilename is looked up in these lists to pick the pose and
	/// decide what ending a file leads to.
	/// </summary>
	List<string> LosingDialogues;
	List<string> WinningDialogues;
	string Descriptor;
	string fileContents;

	/// <summary>
	/// Name of the last file loaded, other than NoInventory.txt.
	/// </summary>
	string CurrentFilename;

	/// <summary>
	/// Sprites for whoever speaks on even steps, changed by speaker tags, move handlers and
	/// inventory clicks. Character2Sprites belongs to the partner and is set once in Start.
	/// </summary>
	Sprite[] Character1Sprites;
	Sprite[] Character2Sprites;

	StreamReader streamReader;
	int DEFAULT;
	int TALKING;
	int HAPPY;
	int SAD;
	int ANGRY;
	/// <summary>
	/// True while TypeText is suspended between letters, which is what Update sees while a line is
	/// still typing.
	/// </summary>
	bool CRrunning;
	/// <summary>
	/// File names read from the latest BUTTONS block; each move button loads its matching file.
	/// </summary>
	string Option1;
	string Option2;
	string Option3;
	string Option4;
	/// <summary>
	/// Name shown on even steps. It also decides how character2 is placed vertically.
	/// </summary>
	string CurrentTalking;

	/// <summary>
	/// Sets the slider gain per EnterCombat to 1/(ProgressModifier+1). Guy's 4 gives 0.2, while the
	/// default of 100, kept for revisits, gives about 0.0099.
	/// </summary>
	float ProgressModifier;

	public Slider Willingness;
	public GameObject endslider;
	public AudioClip sound;
	public AudioClip victory;

	/// <summary>
	/// Inventory reply from Guy. The file loaded depends on which script file is current, so his
	/// help only counts at the listed points. Anywhere else, NoInventory.txt plays.
	/// </summary>
	void GUYCLICK()
	{
		CurrentTalking = "Guy";
		Character1Sprites = GuySprites;
		InventoryIneraction.CloseInventory();
		if(CurrentFilename == "IP_6_BYE.txt" || CurrentFilename == "IP_6_BYE_2.txt")
		{
			PopulateDialogue("IP_AP_INV.txt");
			ReturnToDialogue();
		}
		else if(CurrentFilename == "P_7_EMP.txt" || CurrentFilename == "P_7_FAX.txt" || CurrentFilename == "P_7_EMP_2.txt" || CurrentFilename == "P_7_FAX_2.txt")
		{
			PopulateDialogue("P_AP_DIAL.txt");
			ReturnToDialogue();
		}
		else if(CurrentFilename == "CCD_5_2_BYE.txt" || CurrentFilename == "CCD_6_FAX.txt" || CurrentFilename == "CCD_5_2_2_BYE.txt" || CurrentFilename == "CCD_6_FAX_2.txt")
		{
			PopulateDialogue("CCD_AP_DIAL.txt");
			ReturnToDialogue();
		}
		else
		{
			PopulateDialogue("NoInventory.txt");
			ReturnToDialogue();
		}
		
	}
    void MARIACLICK()
	{
		CurrentTalking = "Maria";
		Character1Sprites = MariaSprites;
		InventoryIneraction.CloseInventory();
		if(CurrentFilename == "P_3_2_FAX.txt" || CurrentFilename == "P_3_EMP.txt" || CurrentFilename == "P_3_2_FAX_2.txt" || CurrentFilename == "P_3_EMP_2.txt")
		{
			PopulateDialogue("P_BW_DIAL.txt");
			ReturnToDialogue();
		}
		else if(CurrentFilename == "II_Empathy_5.txt" || CurrentFilename == "II_Empathy_5_2.txt")
		{
			PopulateDialogue("II_BW_Dialogue.txt");
			ReturnToDialogue();
		}
		else
		{
			PopulateDialogue("NoInventory.txt");
			ReturnToDialogue();
		}
	}
	void MARTINCLICK()
	{
		CurrentTalking = "Martin";
		Character1Sprites = MartinSprites;
		InventoryIneraction.CloseInventory();
		if(CurrentFilename == "P_8_FAX.txt" || CurrentFilename == "P_8_EMP.txt" || CurrentFilename == "P_8_FAX_2.txt" || CurrentFilename == "P_8_EMP_2.txt")
		{
			PopulateDialogue("P_H_DIAL.txt");
			ReturnToDialogue();
		}
		else
		{
			PopulateDialogue("NoInventory.txt");
			ReturnToDialogue();
		}
	}
	void LACEYCLICK()
	{
		CurrentTalking = "Lacey";
		Character1Sprites = LaceySprites;
		InventoryIneraction.CloseInventory();
		if(CurrentFilename == "P_9_II.txt" || CurrentFilename == "P_9_EMP.txt" || CurrentFilename == "P_9_FAX.txt" || CurrentFilename == "P_9_FIRE.txt")
		{
			PopulateDialogue("P_II_DIAL.txt");
			ReturnToDialogue();
		}
		else
		{
			PopulateDialogue("NoInventory.txt");
			ReturnToDialogue();
		}
	}
	/// <summary>
	/// Bill answers with NoInventory.txt whatever file is current; CHADCLICK does the same.
	/// </summary>
	void BILLCLICK()
	{
		CurrentTalking = "Bill";
		Character1Sprites = BillSprites;
		InventoryIneraction.CloseInventory();
		PopulateDialogue("NoInventory.txt");
		ReturnToDialogue();
	}
	void CHADCLICK()
	{
		CurrentTalking = "Chad";
		Character1Sprites = ChadSprites;
		InventoryIneraction.CloseInventory();
		PopulateDialogue("NoInventory.txt");
		ReturnToDialogue();
	}
	/// <summary>
	/// Plant is shown under the speaker name Grover.
	/// </summary>
	void PLANTCLICK()
	{
		CurrentTalking = "Grover";
		Character1Sprites = PlantSprites;
		InventoryIneraction.CloseInventory();
		if(CurrentFilename == "CCD_2_FAX.txt" || CurrentFilename == "CCD_2_FAX_2.txt")
		{
			PopulateDialogue("CCD_IP_DIAL.txt");
			ReturnToDialogue();
		}
		else
		{
			PopulateDialogue("NoInventory.txt");
			ReturnToDialogue();
		}
		
	}
	/// <summary>
	/// Blanks TalkingTo before fading back to the scene named by ConstantTalking.Location.
	/// </summary>
	void LEAVE()
	{
		ConstantTalking.TalkingTo = "";
		Initiate.Fade(ConstantTalking.Location, Color.black, 1f);
	}
	void OPTIONTHREE()
	{
		button3.interactable = false;
		Character1Sprites = FungySprites;
		text.text = "";
		CurrentTalking = "Fungy";
		PopulateDialogue(Option3);
		ReturnToDialogue();
	}
	void OPTIONFOUR()
	{
		button4.interactable = false;
		Character1Sprites = FungySprites;
		text.text = "";
		CurrentTalking = "Fungy";
		PopulateDialogue(Option4);
		ReturnToDialogue();
	}
	void OPTIONTWO()
	{
		button2.interactable = false;
		Character1Sprites = FungySprites;
		text.text = "";
		CurrentTalking = "Fungy";
		PopulateDialogue(Option2);
		ReturnToDialogue();
	}
	/// <summary>
	/// Each move button disables itself once used, until EnterCombat enables all four again. It
	/// loads the file stored from the last BUTTONS block and resumes dialogue with Fungy as the
	/// even-step speaker.
	/// </summary>
	void OPTIONONE()
	{
		button1.interactable = false;
		Character1Sprites = FungySprites;
		text.text = "";
		CurrentTalking = "Fungy";
		PopulateDialogue(Option1);
		ReturnToDialogue();
	}
	/// <summary>
	/// Restores both figures' colour and scale, shows both in their HAPPY sprite and reveals
	/// endslider.
	/// </summary>
	void WinningPoses()
	{
		character1.transform.localScale = scale1;
		character2.transform.localScale = scale2;
		character1.GetComponent<SpriteRenderer>().color = original1;
        character2.GetComponent<SpriteRenderer>().color = original2;
		sr2.sprite = Character1Sprites[HAPPY];
		sr.sprite = Character2Sprites[HAPPY];
		endslider.SetActive(true);
	}
    /// <summary>
    /// Both figures take the ANGRY sprite. The name label reads Fungy only when the partner is
    /// GovCorp, and is blank otherwise.
    /// </summary>
    void LosingPoses()
	{
		character1.transform.localScale = scale1;
		character2.transform.localScale = scale2;
		character1.GetComponent<SpriteRenderer>().color = original1;
        character2.GetComponent<SpriteRenderer>().color = original2;
		sr2.sprite = Character1Sprites[ANGRY];
		sr.sprite = Character2Sprites[ANGRY];
		if(whomst == "GovCorp")
		{
			Name.text = "Fungy";
		}
		else
		{
			Name.text = "";
		}
	}
	/// <summary>
	/// Switches from dialogue to move choice with both figures in DEFAULT pose, enables all four
	/// moves, and raises the slider target by 1/(ProgressModifier+1).
	/// </summary>
	void EnterCombat()
	{
		character1.transform.localScale = scale1;
		character2.transform.localScale = scale2;
		character1.GetComponent<SpriteRenderer>().color = original1;
        character2.GetComponent<SpriteRenderer>().color = original2;
		sr2.sprite = Character1Sprites[DEFAULT];
		sr.sprite = Character2Sprites[DEFAULT];
		DialoguePanel.SetActive(false);
		button1.interactable = true;
		button2.interactable = true;
		button3.interactable = true;
		button4.interactable = true;
		Moves.SetActive(true);
		IncrementProgress(1f / (ProgressModifier + 1f));
	}
	/// <summary>
	/// ALTFAIL.txt and Journey.txt leave to Location and IP_ALL_FAIL.txt leaves to the Opening
	/// scene. Any other loss only shows the moves again.
	/// </summary>
	void Lose()
	{
		if(CurrentFilename == "ALTFAIL.txt" || CurrentFilename == "Journey.txt")
		{
			Initiate.Fade(ConstantTalking.Location, Color.black, 1f);
		}
		else if(CurrentFilename == "IP_ALL_FAIL.txt")
		{
			Initiate.Fade("Opening", Color.black, 1f);
		}
		else
		{
			ReturnToCombat();
		}
	}
	/// <summary>
	/// Reads the whole file from StreamingAssets and resets the position, but leaves counter, FAX
	/// and EMP alone.
	/// </summary>
	void PopulateDialogue(string filename)
	{

		dialogueCurrentPos = 0;
		streamReader = new StreamReader(Application.streamingAssetsPath + "//" + filename);
		fileContents = streamReader.ReadToEnd();
		streamReader.Close();
		// NoInventory.txt is a shared reply, so it never replaces CurrentFilename. After it, the
		// inventory checks and the win and loss lookups still see the earlier file.
		if (filename != "NoInventory.txt")
		{
			CurrentFilename = filename;
		}
		// The text is split on '\n' only, so a tag line must equal its tag exactly. A trailing
		// newline adds a final empty line that counts toward the length.
		CharacterDialogue = fileContents.Split("\n"[0]);
		dialogueTracker = CharacterDialogue.Length;
	}

	/// <summary>
	/// Reopens the dialogue panel over the moves for a freshly loaded file and clears the
	/// end-of-file state.
	/// </summary>
	void ReturnToDialogue()
	{
		dialogueCurrentPos = 0;
		EndDialogue = 0;
		DialoguePanel.SetActive(true);
		dialogueTracker = CharacterDialogue.Length;
		Moves.SetActive(false);
		finished = false;
		// A winning file waits for a space press instead of starting on its own.
		if (WinningDialogues.Contains(CurrentFilename) == false)
		{
			Next = true;
		}
	}

	/// <summary>
	/// Swaps the line array without touching the position. Update re-reads the length every frame,
	/// so dialogueTracker follows.
	/// </summary>
	void SetDialogue(string[] chosen)
	{
		CharacterDialogue = chosen;
	}
	void Start()
	{
		ProgressModifier = 100;
		target = 0;
		Next = false;
		CRrunning = false;
		FAX = 0;
		EMP = 0;
		// Slot layout every character sprite array must follow: SAD 0, ANGRY 1, HAPPY 2, DEFAULT
		// 3, TALKING 4, and 5 for the HIGH tag. An array used with HIGH needs six entries.
		TALKING = 4;
		DEFAULT = 3;
		SAD = 0;
		HAPPY = 2;
		ANGRY = 1;
		CurrentFilename = "";
		Character1Sprites = FungySprites;
		LosingDialogues = new List<string>()
		{
			"BW_FAIL.txt",
			"AP_FAIL.txt",
			"IP_FAIL.txt",
			"IP_ALL_FAIL.txt",
			"P_FAIL.txt",
			"H_FAIL.txt",
			"II_Fail.txt",
			"CCD_FAIL.txt",
			"ALTFAIL.txt",
			"Journey.txt"
		};
		WinningDialogues = new List<string>()
		{
			"BW_WIN.txt",
			"AP_WIN.txt",
			"IP_WIN.txt",
			"P_WIN.txt",
			"H_WIN.txt",
			"II_Win.txt",
			"CCD_WIN.txt"
		};


		character1 = GameObject.Find("character1");
		original1 = character1.GetComponent<SpriteRenderer>().color;
		tinted1 = original1;
		// The tinted copies differ from the originals only in alpha, set to 0.3.
		tinted1.a = 0.3f;
		scale1 = character1.transform.localScale;
		character2 = GameObject.Find("character2");
		original2 = character2.GetComponent<SpriteRenderer>().color;
		tinted2 = original2;
		tinted2.a = 0.3f;
		scale2 = character2.transform.localScale;
		dialogueCurrentPos = 0;
		EndDialogue = 0;
		counter = 1;
		finished = false;
		first = true;
		TrueFinish = false;



		talking = transform.parent.gameObject;
		sr = GetComponent<SpriteRenderer>();
		button1.onClick.AddListener(OPTIONONE);
		button2.onClick.AddListener(OPTIONTWO);
		button3.onClick.AddListener(OPTIONTHREE);
		button4.onClick.AddListener(OPTIONFOUR);
		CurrentTalking = "Fungy";
		// Only characters already in SpokenTo get a listener; the other inventory buttons do
		// nothing when clicked.
		if (ConstantTalking.SpokenTo.Contains("Guy"))
		{
			GuyInventory.onClick.AddListener(GUYCLICK);
		}
		if (ConstantTalking.SpokenTo.Contains("Maria"))
		{
			MariaInventory.onClick.AddListener(MARIACLICK);
		}
		if (ConstantTalking.SpokenTo.Contains("Lacey"))
		{
			LaceyInventory.onClick.AddListener(LACEYCLICK);
		}
		if (ConstantTalking.SpokenTo.Contains("Martin"))
		{
			MartinInventory.onClick.AddListener(MARTINCLICK);
		}
		if (ConstantTalking.SpokenTo.Contains("Plant"))
		{
			PlantInventory.onClick.AddListener(PLANTCLICK);
		}
		if (ConstantTalking.SpokenTo.Contains("Chad"))
		{
			ChadInventory.onClick.AddListener(CHADCLICK);
		}
		if (ConstantTalking.SpokenTo.Contains("Bill"))
		{
			BillInventory.onClick.AddListener(BILLCLICK);
		}
		Leave.onClick.AddListener(LEAVE);
		whomst = ConstantTalking.TalkingTo;
		Won = false;
		// A *TEMP name replays the file stored by TEMPWIN. It keeps ProgressModifier at 100.
		switch (whomst)
		{
			case "Maria":
				Descriptor = " (BUSINESS WOMAN) ";
				Character2Sprites = MariaSprites;
				PopulateDialogue("BW_Intro.txt");
				// Each first meeting sets its own gain divisor: Maria and Plant 8, Guy and Martin
				// 4, Bill 14, Lacey 7, Chad 10.
				ProgressModifier = 8;
				break;
			case "MariaTEMP":
				Descriptor = " (BUSINESS WOMAN) ";
				Character2Sprites = MariaSprites;
				PopulateDialogue(ConstantTalking.CurrentTempFile);
				break;
			case "Guy":
				Descriptor = " (AVERAGE GUY) ";
				Character2Sprites = GuySprites;
				PopulateDialogue("AP_Intro.txt");
				ProgressModifier = 4;
				break;
			case "GuyTEMP":
				Descriptor = " (AVERAGE GUY) ";
				Character2Sprites = GuySprites;
				PopulateDialogue(ConstantTalking.CurrentTempFile);
				break;
			case "Plant":
				Descriptor = " (INDUSTRY PLANT) ";
				Character2Sprites = PlantSprites;
				PopulateDialogue("IP_INTRO.txt");
				ProgressModifier = 8;
				break;
			case "PlantTEMP":
				Descriptor = " (INDUSTRY PLANT) ";
				Character2Sprites = PlantSprites;
				PopulateDialogue(ConstantTalking.CurrentTempFile);
				break;
			case "Bill":
				Descriptor = " (POLITICIAN) ";
				Character2Sprites = BillSprites;
				PopulateDialogue("P_INTRO.txt");
				ProgressModifier = 14;
				break;
			case "BillTEMP":
				Descriptor = " (POLITICIAN) ";
				Character2Sprites = BillSprites;
				PopulateDialogue(ConstantTalking.CurrentTempFile);
				break;
			case "Martin":
				Descriptor = " (HIPPIE) ";
				Character2Sprites = MartinSprites;
				PopulateDialogue("H_INTRO.txt");
				ProgressModifier = 4;
				break;
			case "MartinTEMP":
				Descriptor = " (HIPPIE) ";
				Character2Sprites = MartinSprites;
				PopulateDialogue(ConstantTalking.CurrentTempFile);
				break;
			case "Lacey":
				Descriptor = " (INSTAGRAM INFLUENCER) ";
				Character2Sprites = LaceySprites;
				PopulateDialogue("II_Introduction.txt");
				ProgressModifier = 7;
				break;
			case "LaceyTEMP":
				Descriptor = " (INSTAGRAM INFLUENCER) ";
				Character2Sprites = LaceySprites;
				PopulateDialogue(ConstantTalking.CurrentTempFile);
				break;
			case "Chad":
				Descriptor = " (CLIMATE CHANGE DENIER) ";
				Character2Sprites = ChadSprites;
				PopulateDialogue("CCD_INTRO.txt");
				ProgressModifier = 10;
				break;
			case "ChadTEMP":
				Descriptor = " (CLIMATE CHANGE DENIER) ";
				Character2Sprites = ChadSprites;
				PopulateDialogue(ConstantTalking.CurrentTempFile);
				break;
			case "GovCorp":
				Character2Sprites = GovCorpSprites;
				// When IsGov is true, the file comes from WhichGovConvo and GovFalse is called
				// after it; otherwise FinalDialogue.txt plays. No Descriptor is set for this
				// partner.
				if(ConstantTalking.IsGov())
				{
					PopulateDialogue(ConstantTalking.WhichGovConvo());
					ConstantTalking.GovFalse();
				}
				else
				{
					PopulateDialogue("FinalDialogue.txt");
				}			
				break;
		}


	}
	/// <summary>
	/// Passes the joined name to the CombatHandling component on this same object, which must be
	/// present.
	/// </summary>
	void Unlock(string character)
	{
		GetComponent<CombatHandling>().Unlock(character);
	}

	// Update is called once per frame
	void Update()
	{
		if (ConstantTalking.Paused == false)
		{
			// The slider rises 0.5 per second, so at 50 frames a second each step adds 0.01, and
			// the last step can pass target slightly.
			if (Willingness.value < target)
			{
				Willingness.value += 0.5f * Time.deltaTime;
			}
			// Read again every frame, so once TalkingTo is blanked after a win, whomst is empty
			// and the win branch cannot run again.
			whomst = ConstantTalking.TalkingTo;
			if (CharacterDialogue != null)
			{
				dialogueTracker = CharacterDialogue.Length;
			}
			// A step runs on a space press while the parent is active and the file is not
			// finished, or on a pending Next.
			if (((Input.GetKeyDown("space") && talking.activeSelf && (finished == false)) || Next))
			{
				// A press during typing only completes the line. The position has already moved
				// past the typed line, hence the -1, and at 0 the text is cleared instead.
				if (CRrunning)
				{
					StopAllCoroutines();
					if(dialogueCurrentPos != 0)
					{
						text.text = CharacterDialogue[dialogueCurrentPos - 1];
					}
					else
					{
						text.text = "";
					}
					
					CRrunning = false;
				}
				else
				{
					// DECIDEEMP is matched against tester, the line this step started on, so it
					// acts only when no other tag comes before it in the step.
					string tester = CharacterDialogue[dialogueCurrentPos];
					// Within one step, tags are read in this fixed order: BUTTONS, FUNGY or
					// NOTFUNGY, emotion, speaker, ENDING, COMBAT, then FAX, EMP or a branch. After
					// that, BUTTONS and FUNGY or NOTFUNGY are checked once more, and whatever line
					// is left is typed.
					if (CharacterDialogue[dialogueCurrentPos] == "BUTTONS")
					{
						// Eight lines follow, as label then file name for each of the four moves,
						// in order.
						dialogueCurrentPos++;
						move1.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option1 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						move2.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option2 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						move3.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option3 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						move4.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option4 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
					}
					if (CharacterDialogue[dialogueCurrentPos] == "FUNGY")
					{
						dialogueCurrentPos++;
						counter = 0;
					}
					else if(CharacterDialogue[dialogueCurrentPos] == "NOTFUNGY")
					{
						dialogueCurrentPos++;
						counter = 1;
					}					
					if (CharacterDialogue[dialogueCurrentPos] == "SAD")
					{
						spriteIndex = SAD;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "ANGRY")
					{
						spriteIndex = ANGRY;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "HAPPY")
					{
						spriteIndex = HAPPY;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "HIGH")
					{
						spriteIndex = 5; //5 is the HIGH for each character
						dialogueCurrentPos++;
					}
					else
					{
						// A line with no emotion tag uses TALKING, slot 4.
						spriteIndex = TALKING;
					}
					// Speaker tags set who talks on even steps and which sprites they use. RETURN
					// gives those steps back to Fungy.
					if (CharacterDialogue[dialogueCurrentPos] == "GOVCORP")
					{
						CurrentTalking = "GovCorp";
						Character1Sprites = GovCorpSprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "BUSINESSWOMAN")
					{
						CurrentTalking = "Maria";
						Character1Sprites = MariaSprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "AVERAGEPERSON")
					{
						CurrentTalking = "Guy";
						Character1Sprites = GuySprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "BILL")
					{
						CurrentTalking = "Bill";
						Character1Sprites = BillSprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "CHAD")
					{
						CurrentTalking = "Chad";
						Character1Sprites = ChadSprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "MARTIN")
					{
						CurrentTalking = "Martin";
						Character1Sprites = MartinSprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "LACEY")
					{
						CurrentTalking = "Lacey";
						Character1Sprites = LaceySprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "PLANT")
					{
						CurrentTalking = "Grover";
						Character1Sprites = PlantSprites;
						dialogueCurrentPos++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "RETURN")
					{
						CurrentTalking = "Fungy";
						Character1Sprites = FungySprites;
						dialogueCurrentPos++;
					}
					// ENDING fades to the Ending scene.
					if(CharacterDialogue[dialogueCurrentPos] == "ENDING")
					{
						dialogueCurrentPos++;
						Initiate.Fade("Ending", Color.black, 1.0f);
					}
					// COMBAT shows the move panel and puts Fungy's sprites back on the even side.
					if(CharacterDialogue[dialogueCurrentPos] == "COMBAT")
					{
						Character1Sprites = FungySprites;
						ReturnToCombat();
					}
					// FAX and EMP only bump their counters for later DECIDEFAX and DECIDEEMP
					// checks.
					if (CharacterDialogue[dialogueCurrentPos] == "FAX")
					{
						dialogueCurrentPos++;
						FAX++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "EMP")
					{
						dialogueCurrentPos++;
						EMP++;
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "DECIDEFAX")
					{
						// The next two lines are file names: the first loads when FAX is exactly 2
						// and the second otherwise. With FAX at 1, the position moves two lines
						// and the second name loads.
						dialogueCurrentPos++;
						if (FAX == 2)
						{
							PopulateDialogue(CharacterDialogue[dialogueCurrentPos]);
						}
						else
						{
							dialogueCurrentPos++;
							PopulateDialogue(CharacterDialogue[dialogueCurrentPos]);
						}
					}
					else if (tester == "DECIDEEMP")
					{
						// Same two-way choice as DECIDEFAX, decided by EMP being exactly 2.
						dialogueCurrentPos++;
						if (EMP == 2)
						{
							PopulateDialogue(CharacterDialogue[dialogueCurrentPos]);
						}
						else
						{
							dialogueCurrentPos++;
							PopulateDialogue(CharacterDialogue[dialogueCurrentPos]);
						}
					}
					else if (CharacterDialogue[dialogueCurrentPos] == "WIN" || CharacterDialogue[dialogueCurrentPos] == "FAIL" || CharacterDialogue[dialogueCurrentPos] == "TEMPWIN")
					{
						// The line after WIN, FAIL or TEMPWIN names the file to load. TEMPWIN has
						// one more line after that, naming the file a later revisit replays.
						dialogueCurrentPos++;
						string nextfilename = CharacterDialogue[dialogueCurrentPos];
						if (CharacterDialogue[dialogueCurrentPos - 1] == "TEMPWIN")
						{
							dialogueCurrentPos++;
							// Only plain names set a temp flag; a partner already on a TEMP name
							// sets none.
							switch (whomst)
							{
								case "Maria":
									ConstantTalking.MariaTemp = true;
									break;
								case "Guy":
									ConstantTalking.GuyTemp = true;
									break;
								case "Lacey":
									ConstantTalking.LaceyTemp = true;
									break;
								case "Martin":
									ConstantTalking.MartinTemp = true;
									break;
								case "Chad":
									ConstantTalking.ChadTemp = true;
									break;
								case "Bill":
									ConstantTalking.BillTemp = true;
									break;
								case "Plant":
									ConstantTalking.PlantTemp = true;
									break;
							}
							ConstantTalking.CurrentTempFile = CharacterDialogue[dialogueCurrentPos];
						}
						// Loading resets the position to 0, so the checks below look at the new
						// file's first line.
						PopulateDialogue(nextfilename);
					}
					// Repeated so a file loaded just above can open with a BUTTONS block.
					if (CharacterDialogue[dialogueCurrentPos] == "BUTTONS")
					{
						dialogueCurrentPos++;
						move1.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option1 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						move2.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option2 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						move3.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option3 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						move4.text = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
						Option4 = CharacterDialogue[dialogueCurrentPos];
						dialogueCurrentPos++;
					}
					// Likewise lets a newly loaded file open with a parity tag.
					if (CharacterDialogue[dialogueCurrentPos] == "FUNGY")
					{
						dialogueCurrentPos++;
						counter = 0;
					}
					else if(CharacterDialogue[dialogueCurrentPos] == "NOTFUNGY")
					{
						dialogueCurrentPos++;
						counter = 1;
					}
					// A losing file takes the angry poses whatever the parity.
					if (LosingDialogues.Contains(CurrentFilename))
					{
						LosingPoses();
					}
					else if (counter % 2 != 0)
					{
						// Odd step: the partner speaks. Plant is shown as Grover.
						if (whomst == "Plant" || whomst == "PlantTEMP")
						{
							Name.text = "Grover";
						}
						else if (ConstantTalking.IsTemp())
						{
							// Revisit names end in "TEMP", so the last four characters are dropped
							// for display.
							Name.text = whomst.Substring(0, whomst.Length - 4);
						}
						else
						{
							Name.text = whomst;
						}
						// character2 is dimmed to alpha 0.3 and character1 is shown at full
						// colour, scaled up by 10 in x and y. sr shows the partner's emotion
						// sprite and sr2 shows the even-side speaker in DEFAULT.
						character2.GetComponent<SpriteRenderer>().color = tinted2;
						character2.transform.localScale = scale2;
						character1.GetComponent<SpriteRenderer>().color = original1;
						character1.transform.localScale = scale1 + new Vector3(10, 10, 0);
						sr.sprite = Character2Sprites[spriteIndex];
						sr2.sprite = Character1Sprites[DEFAULT];

					}
					else
					{
						// Even step: the roles reverse. sr2 carries the emotion sprite and
						// character2 is enlarged.
						Name.text = CurrentTalking;
						character1.GetComponent<SpriteRenderer>().color = tinted1;
						character1.transform.localScale = scale1;
						sr.sprite = Character2Sprites[DEFAULT];
						sr2.sprite = Character1Sprites[spriteIndex];
						character2.GetComponent<SpriteRenderer>().color = original2;
						character2.transform.localScale = scale2 + new Vector3(10, 10, 0);
						// Any speaker other than Fungy puts character2 at character1's height;
						// Fungy puts it at y 1.
						if(CurrentTalking != "Fungy")
						{
							character2.transform.position = new Vector3(character2.transform.position.x, character1.transform.position.y, character2.transform.position.z);
						}
						else
						{
							character2.transform.position = new Vector3(character2.transform.position.x, 1, character2.transform.position.z);
						}
					}
					// TypeText types its first letter at once and reads its line only once, so
					// moving the position right after does not change which line is typed.
					text.text = "";
					StartCoroutine(TypeText());
					dialogueCurrentPos++;
					// With counter at 0 after FUNGY, this line is even and the next one odd, so
					// speakers alternate unless a tag resets the parity.
					counter = counter + 1;
					Next = false;
				}
			}
			// finished blocks space from advancing once the index reaches the end. Resolving the
			// file then takes two more space presses, because EndDialogue must pass 1.
			if (dialogueCurrentPos == dialogueTracker)
			{
				finished = true;
				if (Input.GetKeyDown("space"))
				{
					EndDialogue++;
					if (EndDialogue > 1)
					{
						// CRrunning being false means the last line has finished typing. The
						// whomst check stops a second win once TalkingTo has been blanked.
						if (WinningDialogues.Contains(CurrentFilename) == true)
						{
							if (CRrunning == false && Won == false && whomst != "")
							{
								if (!ConstantTalking.IsTemp())
								{
									// The government conversation is set only on a first win, not
									// on a revisit.
									ConstantTalking.SetGovConvo(whomst);
								}
								WinningPoses();
								// Adding the name to SpokenTo here is what lets a later scene's
								// Start attach that character's inventory button. A revisit joins
								// under the plain name, which its first win already added.
								string joined = whomst.Replace("TEMP", "");
								if (!ConstantTalking.SpokenTo.Contains(joined))
								{
									ConstantTalking.SpokenTo.Add(joined);
								}
								audioSource.PlayOneShot(victory);
								text.text = joined + Descriptor + "has joined your party!";
								Unlock(joined);
								Won = true;
							}
						}
						else
						{
							// A file that is neither a win nor a loss returns to the moves. The
							// Moves check stops further presses from raising the slider again.
							if (LosingDialogues.Contains(CurrentFilename) == false)
							{
								if (CRrunning == false && !Moves.activeSelf)
								{
									EnterCombat();
								}
							}
							else
							{
								// A failed revisit clears the temp state and removes the character
								// from SpokenTo, so its inventory button gets no listener in a
								// later Start.
								if (CRrunning == false)
								{
									Lose();
									switch (whomst)
									{
										case "MariaTEMP":
											ConstantTalking.MakeTempFalse();
											ConstantTalking.SpokenTo.Remove("Maria");
											break;
										case "GuyTEMP":
											ConstantTalking.MakeTempFalse();
											ConstantTalking.SpokenTo.Remove("Guy");
											break;
										case "BillTEMP":
											ConstantTalking.MakeTempFalse();
											ConstantTalking.SpokenTo.Remove("Bill");
											break;
										case "LaceyTEMP":
											ConstantTalking.MakeTempFalse();
											ConstantTalking.SpokenTo.Remove("Lacey");
											break;
										case "MartinTEMP":
											ConstantTalking.MakeTempFalse();
											ConstantTalking.SpokenTo.Remove("Martin");
											break;
										case "ChadTEMP":
											ConstantTalking.MakeTempFalse();
											ConstantTalking.SpokenTo.Remove("Chad");
											break;
										case "PlantTEMP":
											ConstantTalking.MakeTempFalse();
											ConstantTalking.SpokenTo.Remove("Plant");
											break;
									}
								}
							}
						}
					}

				}
			}
			// Won is cleared right after being set, which turns the win into the TrueFinish state.
			// From the next frame on, TalkingTo is blanked every frame until a later space leaves
			// the scene; the space that won does not also leave it.
			if (Won == true)
			{
				TrueFinish = true;
				Won = false;
			}
			else if (TrueFinish)
			{
				ConstantTalking.TalkingTo = "";
				if (Input.GetKeyDown(KeyCode.Space))
				{
					Initiate.Fade(ConstantTalking.Location, Color.black, 1.0f);
					TrueFinish = false;
				}
			}
			// Return on the lose screen after IP_ALL_FAIL.txt empties both party lists and loads
			// Location with no fade. Other losses set Returning and fade over 3 seconds.
			if(LoseScreen.activeSelf && Input.GetKeyDown(KeyCode.Return))
			{
				if (CurrentFilename == "IP_ALL_FAIL.txt")
				{
					ConstantTalking.SpokenTo = new List<string>();
					ConstantTalking.ReadyToSpeak = new List<string>();
					SceneManager.LoadScene(ConstantTalking.Location);
				}
				else
				{
					ConstantTalking.Returning = true;
					Initiate.Fade(ConstantTalking.Location, Color.black, 3f);
				}
			}
			
		}
	}
	/// <summary>
	/// Adds one letter per frame, each followed by the typing sound. CRrunning is true only across
	/// the yield, and Update runs before end of frame, so it sees true while letters remain.
	/// </summary>
	IEnumerator TypeText()
	{
		foreach (char letter in CharacterDialogue[dialogueCurrentPos])
        {
			CRrunning = true;
			text.text += letter;
			yield return new WaitForEndOfFrame();
			CRrunning = false;
			// sound is null when the inspector holds no clip.
			if (sound != null)
			{
				audioSource.PlayOneShot(sound);
			}
		}
	}
	/// <summary>
	/// The new target is the gain added to the slider's current value, not to the old target. With
	/// the value at 0.1 and a gain of 0.2, the target becomes 0.3.
	/// </summary>
	void IncrementProgress(float newProgress)
	{
		target = newProgress + Willingness.value;
	}
	/// <summary>
	/// Shows the moves without changing the slider or re-enabling used buttons.
	/// </summary>
	void ReturnToCombat()
	{
		DialoguePanel.SetActive(false);
		Moves.SetActive(true);
	}
}
