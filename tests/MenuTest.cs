/*
 * These tests check the main menu's pages, outside links, fade-in, objective unlocking and level
 * loading. They read the host's recorded GUI lines and logs: Shows and Fade search those lines,
 * and Host.Click picks a button by its caption. Levels 2 and 3 are registered with empty builders
 * so that the menu has levels it can load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTest : GameTest
{
    static float Fade()
    {
        // Fade returns the alpha from the last line that draws the fade texture, or 1 when that
        // line has no " a=" part. For example, "Texture fadeOutTexture a=0.25" gives 0.25. The
        // text is parsed with the invariant culture so the decimal point works in every locale.
        string line = Host.GuiLines.Last(l => l.StartsWith("Texture fadeOutTexture"));
        return line.Contains(" a=") ? float.Parse(line.Split(" a=")[1], System.Globalization.CultureInfo.InvariantCulture) : 1;
    }

    [Fact]
    public void MainPageCreditsPublisherAndTheLoadingScreen()
    {
        Host.RegisterLevel(2, () => { });
        MainMenu();
        Assert.Empty(Host.Errors);
        Assert.Equal(2, Main_Menu.doubleLoad);
        Assert.True(Shows("Button Play game"));
        Assert.True(Shows("Button Bluepeak Media"));
        Assert.True(Shows("Button Credits"));
        Assert.InRange(Fade(), 0.9f, 1);
        // After 400 frames the fade texture has reached zero alpha.
        Host.Run(400);
        Assert.Equal(0, Fade());

        Host.Click("Credits");
        Host.Step();
        Assert.True(Shows("Label Developers"));
        Host.Click("Main Menu");
        Host.Step();
        Assert.True(Shows("Button Play game"));

        Host.Click("Bluepeak Media");
        Host.Step();
        Host.Click("Android Store");
        Host.Step();
        Host.Click("Mobile site");
        Host.Step();
        // Of the three clicks, the two link buttons each log one OpenURL call.
        Assert.Equal(2, Host.Logs.Count(l => l.StartsWith("OpenURL http")));

        Host.Click("Main Menu");
        Host.Step();
        Host.Click("Play game");
        Host.Step();
        Host.Click("Objective 1");
        Host.Step();
        Assert.True(Shows("Texture loadingTexture"));
        // Clicking Objective 1 shows the loading texture and loads level 2.
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void AnObjectiveStartsOnlyAfterThePreviousOne()
    {
        Host.RegisterLevel(2, () => { });
        Host.RegisterLevel(3, () => { });
        // Mission 1 is completed and mission 2 failed. The first two objective buttons get custom
        // styles 0 and 1, and button 3 is drawn without a style.
        GlobalVariables.MissionCompleted(1);
        GlobalVariables.MissionFailed(2);
        MainMenu();
        Host.Click("Play game");
        Host.Step();
        Assert.True(Shows("Button Objective 1 (custom style 0)"));
        Assert.True(Shows("Button Objective 2 (custom style 1)"));
        Assert.Contains("Button Objective 3", Host.GuiLines);

        // Mission 2 is not completed, so Objective 3 is locked and the loaded level stays at 1.
        Host.Click("Objective 3");
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);

        Host.Click("Objective 2");
        Host.Step();
        Assert.Equal(2, GlobalVariables.GetCurrentMission());
        Assert.Equal(2, Application.loadedLevel);

        // With missions 2 to 7 completed, button 5 starts mission 5 but button 8 starts mission
        // 14, so button numbers do not map one-to-one onto missions. Both choices load level 3.
        for (int i = 2; i <= 7; i++) GlobalVariables.MissionCompleted(i);
        foreach (var choice in new[] { (button: 5, mission: 5), (button: 8, mission: 14) })
        {
            MainMenu();
            Host.Click("Play game");
            Host.Step();
            Host.Click("Objective " + choice.button);
            Host.Step();
            Assert.Equal(choice.mission, GlobalVariables.GetCurrentMission());
            Assert.Equal(3, Application.loadedLevel);
        }
    }
}
