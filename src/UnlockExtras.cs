/*
 * On start, marks the extras as unlocked and saves the current profile.
 */
using UnityEngine;

public class UnlockExtras : MonoBehaviour 
{
	public UnlockExtras()
	{
	}
	
	void Start()
	{
		DifficultyManager.s_unlockedExtras = true;
		ProfileManager.CurrentProfile.Save();
	}
}
