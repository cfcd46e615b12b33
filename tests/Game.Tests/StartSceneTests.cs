using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartSceneTests : GameTest
{
	[Fact]
	public void StartScreenOpensWithOnlyTheMenusShownAndEveryWindowRuns()
	{
		Program.Boot(); // builds scene 0 and runs its first frame
		StartScreenManager m = Object.FindObjectOfType<StartScreenManager>();
		Assert.True(m.gameMenuGroup.activeInHierarchy && m.gameMenuGroup2.activeInHierarchy);
		GameObject[] windows = { m.settingsWindow, m.loginWindow, m.gameTypeWindow, m.gameModeWindow, m.levelSelectWindow,
			m.networkGameWindow, m.characterSelectWindow, m.gameSettingsWindow, m.storeWindow, m.lobbyBackground, m.WelcomScreen };
		foreach (GameObject w in windows) Assert.False(w.activeInHierarchy, w.name + " is shown");

		// Every window's scripts find what they read when it opens.
		foreach (GameObject w in windows) w.SetActive(true);
		Host.Run(0.1f, Program.FrameTime);
		NoExceptions();
	}
}
