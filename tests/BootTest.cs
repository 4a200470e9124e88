/*
 * Checks the boot object: on its first step it reads the saved Mission entries into mission
 * statuses and loads level 1 (the menu). A second GlobalVariables added later must not cause
 * another menu load or any error.
 */
using UnityEngine;
using Xunit;

public class BootTest : GameTest
{
    [Fact]
    public void RestoresSavedResultsAndLoadsTheMenuOnce()
    {
        PlayerPrefs.SetInt("Mission1", 1);
        PlayerPrefs.SetInt("Mission2", -1);
        // Per the asserts, 1 reads as completed, -1 as failed, and any other value such as 5 as
        // none.
        PlayerPrefs.SetInt("Mission3", 5);
        int menuLoads = 0;
        Host.RegisterLevel(1, () => menuLoads++);
        Host.Build(() => Make("Boot").AddComponent<GlobalVariables>());

        Host.Step();

        Assert.Equal(GlobalVariables.LEVEL_STATUS_COMPLETED, GlobalVariables.GetMissionStatus(1));
        Assert.Equal(GlobalVariables.LEVEL_STATUS_FAILED, GlobalVariables.GetMissionStatus(2));
        Assert.Equal(GlobalVariables.LEVEL_STATUS_NONE, GlobalVariables.GetMissionStatus(3));
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(GameObject.Find("Boot"));

        Make("Second boot").AddComponent<GlobalVariables>();
        Host.Run(3);

        Assert.Equal(1, menuLoads);
        Assert.Empty(Host.Errors);
    }
}
