/*
 * Checks that starting the host loads the main menu without logged errors, and that a platform
 * price keeps only the text before its slash.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	public StartTests() : base(false) { }

	[Fact]
	public void StartSceneLoadsTheMainMenu()
	{
		Host.Start();
		Assert.Contains("Scene loaded: start", log);
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.NotNull(Find<MainMenu>());
		Assert.Empty(errors);
	}

	[Fact]
	public void PlatformPriceKeepsThePartBeforeTheSlash()
	{
		Assert.Equal("0.99", IAPShopItem.GetPlatformPrice("0.99/1.29"));
		// A price with no slash comes through unchanged.
		Assert.Equal("1.99", new IAPShopItem("sku", "1.99").price);
	}
}
