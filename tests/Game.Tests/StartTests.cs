/*
 * Checks the start flow: the game boots to the touch-to-start screen, and a tap moves it to the
 * main menu with one preview object. It then saves changed gold and restarts the game to show that
 * the saved progress loads back in.
 */
using ClientCore;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StartTests
{
    [Fact]
    public void TapOnTouchToStartOpensTheMainMenuAndSecondStartKeepsProgress()
    {
        GameHost.Boot();
        UIController menu = GameHost.Window(GameMain.MAIN_MENU).GetComponent<UIController>();
        Assert.Equal(UIControlState.Entry, UIController.controlState);
        Assert.True(menu.lblTouchToStart.gameObject.activeInHierarchy);

        GameHost.Run(1);
        GameHost.Tap(100, 100);
        GameHost.Run(1);

        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.False(menu.lblTouchToStart.gameObject.activeInHierarchy);
        Assert.True(PlayerData.instance.enterGame);
        // Entering the main menu leaves exactly one child under the object tagged PreviewParent.
        Assert.Equal(1, GameObject.FindGameObjectWithTag("PreviewParent").transform.childCount);

        Assert.Empty(UnityEngine.Player.exceptions);
        PlayerData.instance.gold = 1234;
        PlayerData.instance.Save();
        // Restarting returns the menu to its entry state, but the saved gold of 1234 is read back
        // in.
        GameHost.Restart();
        Assert.Equal(UIControlState.Entry, UIController.controlState);
        Assert.Equal(1234, PlayerData.instance.gold);
    }
}
