using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The title scene's jobs, run from the start as the example builds it.
/// </summary>
public class TitleScreenTests : GameTest
{
	[Fact]
	public void MenuOpensAfterItsDelayWithNameEntryFirstWhenThereIsNoProfile()
	{
		TitleScene.Load();
		EngineHost.RunSeconds(0.5f);
		Assert.False(Shows("EnterName_CasualOver_AlwaysOn"));
		EngineHost.RunSeconds(1.5f);
		Assert.True(Shows("EnterName_CasualOver_AlwaysOn"));
		Assert.False(Shows("EnterName_Cancel"));

		CreateProfile("Bob");
		Restart();
		StartTitle();
		Assert.True(Shows("MainMenu_PlayButton"));
		Assert.True(Shows("Bob"));
	}

	[Fact]
	public void NamesThatAreEmptyInvalidOrTakenAreRefusedWithTheirMessage()
	{
		StartTitle();
		Click("General_OK_Button");
		Assert.True(Shows("Please enter a name."));
		EngineHost.TypeInto("B@d");
		Click("General_OK_Button");
		Assert.True(Shows("Name contains invalid characters."));
		EngineHost.TypeInto("\b\b\bBob");
		Click("General_OK_Button");
		Assert.True(Shows("MainMenu_PlayButton"));

		AddProfile("bob");
		Assert.True(Shows("Please enter a different name."));
		Assert.Single(ProfileManager.Profiles);
	}

	[Fact]
	public void EnterCreatesTheProfileWithTheChosenDifficultyAndItIsKeptForTheNextStart()
	{
		StartTitle();
		Click("EnterName_AdvancedOver");
		EngineHost.TypeInto("Ann");
		EngineHost.PressKey(KeyCode.Return);
		EngineHost.RunSeconds(1f);
		Assert.True(Shows("Welcome,"));
		Assert.Equal("Ann", ProfileManager.CurrentProfile.Name);
		Assert.Equal(DifficultyType.Advanced, DifficultyManager.GetDifficulty());

		Restart();
		StartTitle();
		Assert.Equal("Ann", ProfileManager.CurrentProfile.Name);
		Assert.Equal(DifficultyType.Advanced, DifficultyManager.GetDifficulty());
	}

	[Fact]
	public void ProfilesMenuChoosesAddsAndDeletesAfterConfirming()
	{
		StartWithProfile("Ann");
		AddProfile("Bob");
		Click("MainMenu_ProfilesButton");
		Assert.True(Shows("Bob"));
		Click("Ann");
		Assert.Equal("Ann", ProfileManager.CurrentProfile.Name);

		Click("Profiles_DeleteButton");
		Assert.True(Shows("Are you sure you want to delete this profile?"));
		Click("GenericYesNo_NoOver");
		Assert.Equal(2, ProfileManager.Profiles.Length);
		Click("Profiles_DeleteButton");
		Click("GenericYesNo_YesOver");
		Assert.Single(ProfileManager.Profiles);
		Assert.Equal("Bob", ProfileManager.CurrentProfile.Name);
		Assert.False(Directory.Exists(Path.Combine(ProfileManager.ProfilesFolder, "Ann")));

		Restart();
		StartTitle();
		Assert.Equal("Bob", ProfileManager.CurrentProfile.Name);
	}

	[Fact]
	public void AnUnreadableProfileIsDroppedWithANoticeAndOkLeadsOn()
	{
		StartWithProfile("Ann");
		AddProfile("Bob");
		File.WriteAllBytes(Path.Combine(ProfileManager.ProfilesFolder, "Bob", "state"), new byte[] { 0, 255, 254, 0 });

		Restart();
		StartTitle();
		Assert.True(Shows("One or more profiles are corrupted. The corrupted profiles have been lost."));
		Assert.False(Directory.Exists(Path.Combine(ProfileManager.ProfilesFolder, "Bob")));
		Click("GenericContinue_Button");
		Assert.True(Shows("Profiles_ProfileButton_Selected"));
		Assert.Equal("Ann", ProfileManager.CurrentProfile.Name);
	}

	[Fact]
	public void QuitAsksFirstAndNoReturnsToTheMenu()
	{
		StartWithProfile("Ann");
		Click("MainMenu_QuitButton");
		Assert.True(Shows("Are you sure you want to quit?"));
		Click("GenericYesNo_NoOver");
		Assert.True(Shows("MainMenu_PlayButton"));
		Assert.False(EngineHost.QuitRequested);
		Click("MainMenu_QuitButton");
		Click("GenericYesNo_YesOver");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void LockedExtrasShowTheNoticeWhilePlayAndCreditsAskForTheirScenes()
	{
		StartWithProfile("Ann");
		Click("MainMenu_ExtrasButton");
		Assert.True(Shows("Complete the main game to unlock the bonus content."));
		Click("GenericContinue_Button");

		Click("MainMenu_CreditsButton");
		Assert.Contains("LoadLevel " + TitleScene.kCreditsScene, EngineHost.Requests);

		SystemGUI.StartMainMenu();
		EngineHost.RunSeconds(1f);
		Click("MainMenu_PlayButton");
		Assert.Contains("LoadLevel " + TitleScene.kStartScene, EngineHost.Requests);

		((StateString)StateManager.FindVariable("CurrentLocation")).Value = "Lighthouse";
		ProfileManager.CurrentProfile.Save();
		SystemGUI.StartMainMenu();
		EngineHost.RunSeconds(1f);
		Click("MainMenu_PlayButton");
		Assert.Contains("LoadLevel Lighthouse", EngineHost.Requests);
	}
}
