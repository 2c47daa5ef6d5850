/*
 * Checks that the main menu's Play button loads the bait shop.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	[Fact]
	public void PlayLoadsTheBaitShop()
	{
		Load("MainMenu");
		Tap("Play");
		Assert.Equal("BaitShop", Application.loadedLevelName);
	}
}
