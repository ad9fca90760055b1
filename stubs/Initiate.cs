// Stand-in for the Initiate scene-fade asset: it loads the named scene at once, with no fade.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
	public static void Fade(string scene, Color col, float multiplier)
	{
		SceneManager.LoadScene(scene);
	}
}
