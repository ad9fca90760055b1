/*
 * Drives the conversation through Example as typed input would and compares the strings Screen
 * returns, so expected lines, sprites and willingness come from the dialogue files in
 * StreamingAssets. Begin resets the static game state before each conversation. Play feeds comma
 * separated lines, one Run each. The last test checks that every file named inside those files
 * exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// ConstantTalking is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConversationTests
{
	/// <summary>
	/// The first space shows a conversation's first line, so three lines take three spaces and a
	/// fourth reaches the moves; Bill has four lines and uses the second constant.
	/// </summary>
	const string ThreeLinesThenChoices = "space,space,space,space";
	const string FourLinesThenChoices = "space,space,space,space,space";

	// Each test starts from a new game.
	static string Begin(string name, params string[] spokenTo)
	{
		// Example.Begin sets SpokenTo and Location itself; the rest is reset here so a recruit,
		// revisit flag or waiting government conversation cannot carry over from an earlier test.
		ConstantTalking.ReadyToSpeak = new List<string>();
		ConstantTalking.CurrentTempFile = "";
		ConstantTalking.Paused = false;
		ConstantTalking.Returning = false;
		ConstantTalking.MakeTempFalse();
		ConstantTalking.GovFalse();
		return Example.Begin(name, spokenTo);
	}

	// Runs typed lines, given comma separated, and returns the last screen.
	static string Play(string lines)
	{
		// Only the last Run's screen is returned, so a test asserts after the step it checks.
		string screen = "";
		foreach (string line in lines.Split(','))
		{
			screen = Example.Run(line);
		}
		return screen;
	}

	static void WinMariaOnTrial()
	{
		Begin("Maria");
		// Move 3 first gives Maria's trial-run reply, and the spaces after it end in a win that
		// leaves MariaTemp set, the start of the revisit tests.
		Play(ThreeLinesThenChoices + ",3,space,space,space,space,space");
	}

	[Theory]
	[InlineData("Maria", "Maria", "Make it quick. Time is money.", "Maria 1")]
	[InlineData("Guy", "Guy", "I'm just an average guy. What can I do?", "Guy 0")]
	[InlineData("Plant", "Grover", "Grover here. My factory makes the finest smoke.", "Plant 2")]
	[InlineData("Bill", "Bill", "Bill, your mayor. Vote for me!", "Bill 2")]
	[InlineData("Martin", "Martin", "Whoa, a talking mushroom. Far out.", "Martin 5")]
	[InlineData("Lacey", "Lacey", "Hi followers! Oh, a mushroom. Cute.", "Lacey 2")]
	[InlineData("Chad", "Chad", "Climate change? Never heard of it.", "Chad 1")]
	public void TalkTypesEachLineLetterByLetterAndSpaceShowsItWhole(string name, string shown, string line, string sprite)
	{
		Begin(name);
		// Calling Engine.Frame directly passes only one frame: the first space starts the line and
		// two letters show, e.g. "Ma"; the next space shows it whole.
		Engine.Frame("space");
		Assert.Equal(shown + ": " + line.Substring(0, 2) + " [" + sprite + " | Fungy 3]", Example.Screen());
		Engine.Frame("space");
		Assert.Equal(shown + ": " + line + " [" + sprite + " | Fungy 3]", Example.Screen());
	}

	[Fact]
	public void MarkersSetSideMoodSpeakerAndCombat()
	{
		Begin("Bill");
		Assert.Equal("Bill: Bill, your mayor. Vote for me! [Bill 2 | Fungy 3]", Play("space"));
		// A GovCorp line changes the speaker and swaps the right sprite to GovCorp 4.
		Assert.Equal("GovCorp: Bill works for GovCorp. Remember that, Bill. [Bill 3 | GovCorp 4]", Play("space"));
		Assert.Equal("Fungy: Ignore them. Let's talk, Bill. [Bill 3 | Fungy 4]", Play("space"));
		Begin("Martin");
		Assert.Equal("Martin: Groovy. Now I can't think at all. [Martin 5 | Fungy 3]", Play(ThreeLinesThenChoices + ",1,space"));
		Assert.Equal("moves: 1 Share a snack (used), 2 Call him lazy, 3 Ask him to march, 4 Talk about trees | willingness 0.20", Play("space"));
	}

	[Fact]
	public void ChoicePlaysItsFileAndEachReturnRaisesWillingness()
	{
		Begin("Maria");
		Assert.Equal("moves: 1 Show the numbers, 2 Show the savings, 3 Ask for a deal, 4 Talk about feelings | willingness 0.12", Play(ThreeLinesThenChoices));
		Assert.Equal("Fungy: Solar panels cut your power bill by a third. [Maria 3 | Fungy 4]", Play("1"));
		// Shown willingness rises from 0.12 to 0.23 once move 1's file has played and returned to
		// the moves.
		Assert.Equal("moves: 1 Show the numbers, 2 Show the savings, 3 Ask for a deal, 4 Talk about feelings | willingness 0.23", Play("space,space"));
	}

	[Fact]
	public void WinJoinsThePartyThenSpaceGoesBack()
	{
		Begin("Maria");
		Play(ThreeLinesThenChoices + ",1,space,space,2,space,space,3,space,space");
		// Moves 1, 2 and 3 in turn win Maria: she is recorded in SpokenTo, ReadyToSpeak and the
		// waiting government conversation, and the next space loads Location, set to Town by
		// Example.Begin.
		Assert.Equal("Maria: Maria (BUSINESS WOMAN) has joined your party! [Maria 2 | Fungy 2]", Play("space"));
		Assert.Contains("Maria", ConstantTalking.SpokenTo);
		Assert.Equal(new[] { "Maria" }, ConstantTalking.ReadyToSpeak);
		Assert.True(ConstantTalking.IsGov());
		Assert.Equal("Gov_Maria.txt", ConstantTalking.WhichGovConvo());
		Assert.Equal("scene: Town", Play("space"));
	}

	[Fact]
	public void LoseReturnsToChoicesOrLeaves()
	{
		Begin("Maria");
		// One losing move, three outcomes: Maria returns to the moves with 4 used, Martin goes
		// back to Town, Plant to the Opening scene.
		Assert.Equal("moves: 1 Show the numbers, 2 Show the savings, 3 Ask for a deal, 4 Talk about feelings (used) | willingness 0.12", Play(ThreeLinesThenChoices + ",4,space,space"));
		Begin("Martin");
		Assert.Equal("scene: Town", Play(ThreeLinesThenChoices + ",3,space,space"));
		Begin("Plant");
		Assert.Equal("scene: Opening", Play(ThreeLinesThenChoices + ",3,space,space"));
	}

	[Theory]
	[InlineData("Maria", ThreeLinesThenChoices + ",1,space,space,2,space,space,3,space", "Maria: Fine. Count me in, Fungy. [Maria 4 | Fungy 3]")]
	[InlineData("Maria", ThreeLinesThenChoices + ",3,space", "Maria: I'm not sold yet. But I'll give you a trial run. [Maria 4 | Fungy 3]")]
	[InlineData("Guy", ThreeLinesThenChoices + ",1,space,space,2,space,space,3,space", "Guy: For my kids, I'm in. [Guy 4 | Fungy 3]")]
	[InlineData("Guy", ThreeLinesThenChoices + ",3,space", ": You should know all this already. [Guy 1 | Fungy 1]")]
	public void DecideTakesTheFirstFileOnlyAfterTwoCounts(string name, string lines, string screen)
	{
		Begin(name);
		// Move order decides the reply: 1, 2, 3 gives the full yes; 3 alone gives Maria a trial
		// run and Guy a line with an empty speaker.
		Assert.Equal(screen, Play(lines));
	}

	[Fact]
	public void LosingTheRevisitUndoesTheRecruit()
	{
		WinMariaOnTrial();
		Assert.True(ConstantTalking.MariaTemp);
		Assert.Equal("scene: Town", Play("space"));
		// The TEMP suffix makes this a revisit; losing it with move 4 removes Maria from the party
		// and clears her flag.
		Play("talk MariaTEMP");
		Assert.Equal("Maria: Back again? Prove I was right to trust you. [Maria 4 | Fungy 3]", Play("space"));
		Play("space,space,4,space,space");
		Assert.DoesNotContain("Maria", ConstantTalking.SpokenTo);
		Assert.False(ConstantTalking.MariaTemp);
	}

	[Fact]
	public void WinOnARevisitJoinsUnderThePlainNameAndRecordsNoGovernmentConversation()
	{
		WinMariaOnTrial();
		// Clearing the flag the trial win set makes the false IsGov below come from the revisit
		// win alone; Maria stays in each list once.
		ConstantTalking.GovFalse();
		Play("talk MariaTEMP");
		Assert.EndsWith(" Maria (BUSINESS WOMAN) has joined your party! [Maria 2 | Fungy 2]", Play("space,space,space,3,space,space,space,space"));
		Assert.False(ConstantTalking.IsGov());
		Assert.Equal(new[] { "Maria" }, ConstantTalking.SpokenTo);
		Assert.Equal(new[] { "Maria" }, ConstantTalking.ReadyToSpeak);
	}

	[Fact]
	public void AllySpeaksAtItsPointAndNowhereElse()
	{
		Begin("Bill", "Maria");
		Play(FourLinesThenChoices);
		// "inventory" shows the panel in its own frame, so Maria's click in the same line reaches
		// her button; before Bill's choice she only draws Fungy's refusal.
		Assert.Equal("Fungy: Hmm, that won't help here. [Bill 3 | Fungy 4]", Play("inventory Maria"));
		Assert.Equal("Maria: Bill, my company will build those green jobs. [Bill 3 | Maria 4]", Play("space,space,1,inventory Maria"));
	}

	[Fact]
	public void NoInventoryLeavesTheCurrentFile()
	{
		Begin("Bill", "Maria", "Guy");
		Play(FourLinesThenChoices + ",1,inventory Guy");
		// After Guy is tried, the same point still takes Maria.
		Assert.Equal("Maria: Bill, my company will build those green jobs. [Bill 3 | Maria 4]", Play("inventory Maria"));
	}

	[Fact]
	public void AllyNotInThePartyAtStartDoesNothing()
	{
		Begin("Bill");
		// Maria joins after the conversation began, so her button changes nothing on screen.
		ConstantTalking.SpokenTo.Add("Maria");
		string screen = Play(FourLinesThenChoices + ",1");
		Assert.Equal(screen, Play("inventory Maria"));
	}

	[Fact]
	public void LeaveGoesBackToTheLocation()
	{
		Begin("Maria");
		Assert.Equal("scene: Town", Play("space,leave"));
		Assert.Equal("", ConstantTalking.TalkingTo);
	}

	[Fact]
	public void GovCorpPlaysTheRecordedConversationOnceThenTheEnding()
	{
		Begin("Guy");
		ConstantTalking.SetGovConvo("Guy");
		// GovCorp is not an ally name, so "talk GovCorp" starts a conversation: the first plays
		// Gov_Guy.txt, the second one ends in the Ending scene.
		Play("talk GovCorp");
		Assert.Equal("GovCorp: So Guy joined you. GovCorp is watching, Fungy. [GovCorp 1 | Fungy 3]", Play("space"));
		Assert.Equal("Fungy: The journey goes on. Back to town. [GovCorp 1 | Fungy 1]", Play("space"));
		Assert.Equal("scene: Town", Play("space"));
		Play("talk GovCorp");
		Assert.Equal("Chad: Even I believe it now. [GovCorp 3 | Chad 4]", Play("space,space,space"));
		Assert.Equal("scene: Ending", Play("space"));
	}

	[Fact]
	public void ReturnOnTheLoseScreenGoesBackAndResetsThePartyAfterAllFail()
	{
		Begin("Maria", "Guy");
		// "return" is sent as a key on the shown lose screen; the first time only Maria leaves the
		// party, the second time it ends up empty.
		Example.LoseScreen.SetActive(true);
		Assert.Equal("scene: Town", Play("return"));
		Assert.True(ConstantTalking.Returning);
		Assert.Equal(new[] { "Guy" }, ConstantTalking.SpokenTo);
		Begin("Plant", "Guy");
		Play(ThreeLinesThenChoices + ",3,space");
		Example.LoseScreen.SetActive(true);
		Assert.Equal("scene: Town", Play("return"));
		Assert.Empty(ConstantTalking.SpokenTo);
	}

	[Fact]
	public void NothingAdvancesWhilePaused()
	{
		string start = Begin("Maria");
		ConstantTalking.Paused = true;
		// While paused a space changes nothing, not even the screen Begin returned.
		Assert.Equal(start, Play("space"));
		ConstantTalking.Paused = false;
		Assert.Equal("Maria: Make it quick. Time is money. [Maria 1 | Fungy 3]", Play("space"));
	}

	[Fact]
	public void EveryFileThatADialogueFileNamesExists()
	{
		foreach (string file in Directory.GetFiles(Application.streamingAssetsPath))
		{
			// Each line ending in .txt in any StreamingAssets file must name a file in that
			// folder.
			foreach (string line in File.ReadAllLines(file).Where(l => l.EndsWith(".txt")))
			{
				Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, line)), file + " names " + line);
			}
		}
	}
}
