using ClientCore;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("game")]
public class MenuTests
{
    ITestOutputHelper o;
    public MenuTests(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        GameHost.Boot();
        UIController menu = GameHost.Window(GameMain.MAIN_MENU).GetComponent<UIController>();
        o.WriteLine("freecoins==btnPlay " + (menu.mainPanel.btnFreeCoins.gameObject == menu.btnPlay.gameObject));
        o.WriteLine("garage freecoins " + GaragePanel.instance);
    }
}
