using System.Collections.Generic;

// The game's state between scenes: who is talked to, where to go back to, and the party.
public static class ConstantTalking
{
	public static string TalkingTo = "";
	public static string Location = "";
	public static string CurrentTempFile = "";
	public static List<string> SpokenTo = new List<string>();
	public static List<string> ReadyToSpeak = new List<string>();
	public static bool Paused;
	public static bool Returning;
	public static bool MariaTemp;
	public static bool GuyTemp;
	public static bool LaceyTemp;
	public static bool MartinTemp;
	public static bool ChadTemp;
	public static bool BillTemp;
	public static bool PlantTemp;
	static string GovConvo = "";
	static bool GovWaiting;

	// The next government conversation follows the latest first-time win.
	public static void SetGovConvo(string character)
	{
		GovConvo = "Gov_" + character + ".txt";
		GovWaiting = true;
	}
	public static bool IsGov()
	{
		return GovWaiting;
	}
	public static string WhichGovConvo()
	{
		return GovConvo;
	}
	public static void GovFalse()
	{
		GovWaiting = false;
	}
	// A revisit name ends in "TEMP".
	public static bool IsTemp()
	{
		return TalkingTo.EndsWith("TEMP");
	}
	public static void MakeTempFalse()
	{
		MariaTemp = false;
		GuyTemp = false;
		LaceyTemp = false;
		MartinTemp = false;
		ChadTemp = false;
		BillTemp = false;
		PlantTemp = false;
	}
}
