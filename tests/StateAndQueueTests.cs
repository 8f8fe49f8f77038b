using UnityEngine;
using Xunit;

/// <summary>
/// Game state kept with the profile, action queues, skipping and the queue actions.
/// </summary>
public class StateAndQueueTests : GameTest
{
	/// <summary>
	/// A game scene's clock hand following its state int, as the scene loads it after the profile.
	/// </summary>
	private static ClockHandMainScene BuildHand()
	{
		ClockHandMainScene hand = null;
		EngineHost.BuildScene(delegate
		{
			hand = new GameObject("Clock Hand").AddComponent<ClockHandMainScene>();
			hand.m_rotationStateVar = TitleScene.MakeAsset<StateInt>("ClockAngle");
		});
		EngineHost.RunFrames(1, 1f / 30f);
		return hand;
	}

	[Fact]
	public void StateReachesItsSubscribersAndIsKeptWithItsProfileOnly()
	{
		StartTitle();
		CreateProfile("Ann");
		ClockHandMainScene hand = BuildHand();
		hand.m_rotationStateVar.Value = 90;
		Assert.Equal(90f, hand.transform.localEulerAngles.z, 2);
		int seed = StateManager.HOSeed();
		StateManager.CurrentLocationVar().Value = "Lighthouse";
		ProfileManager.CurrentProfile.Save();

		Click("MainMenu_ProfilesButton");
		Click("Profiles_ProfileButton");
		CreateProfile("Bob");
		Assert.Equal(0f, hand.transform.localEulerAngles.z, 2);
		Assert.Equal(string.Empty, StateManager.CurrentLocationVar().Value);

		Restart();
		StartTitle();
		Assert.Equal("Bob", ProfileManager.CurrentProfile.Name);
		Click("MainMenu_ProfilesButton");
		Click("Ann");
		hand = BuildHand();
		Assert.Equal(90f, hand.transform.localEulerAngles.z, 2);
		Assert.Equal(seed, StateManager.HOSeed());
		Click("General_OK_Button");
		Click("MainMenu_PlayButton");
		Assert.Contains("LoadLevel Lighthouse", EngineHost.Requests);
	}
}
