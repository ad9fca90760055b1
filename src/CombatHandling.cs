using UnityEngine;

// Sits beside tint on the talked-to character.
public class CombatHandling : MonoBehaviour
{
	// A won character is ready to speak for the player, once.
	public void Unlock(string character)
	{
		if (!ConstantTalking.ReadyToSpeak.Contains(character))
		{
			ConstantTalking.ReadyToSpeak.Add(character);
		}
	}
}
