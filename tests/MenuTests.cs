using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstRunResetsProgressOnceAndKeepsItWhenFlagged()
    {
        PlayerPrefs.SetInt("levelCounter", 5);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Engine.Build(() => new GameObject("Stats").AddComponent<GamePlayStatistic>());
        Assert.Equal(0, PlayerPrefs.GetInt("levelCounter"));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("v1.0"));

        PlayerPrefs.SetInt("levelCounter", 4);
        Engine.Build(() => new GameObject("Stats").AddComponent<GamePlayStatistic>());
        Assert.Equal(4, PlayerPrefs.GetInt("levelCounter"));
    }
}
