using UnityEngine;
using Xunit;

public class GameplayFlowTests : GameTest
{
    [Fact]
    public void DescriptionTypesOneCharacterPerStepThenClosesAndDropsLinesSentWhileOpen()
    {
        OpenLevel(0);
        Engine.Run(8f);
        var gp = GPHelperMethodsScript.Instance;
        Assert.False(gp.desDialog.activeSelf);
        var secondLine = gp.desDialog.transform.GetChild(0).GetChild(1).gameObject;
        secondLine.SetActive(false);
        gp.ShowInGameDes("Go");
        gp.ShowInGameDes("Dropped");
        Assert.Equal("", DialogText.text);
        Engine.Run(0.04f);
        Assert.Equal("G", DialogText.text);
        Engine.Run(0.04f);
        Assert.Equal("Go", DialogText.text);
        Assert.False(secondLine.activeSelf);
        Engine.Run(0.04f);
        Assert.True(secondLine.activeSelf);
        Engine.Run(2.9f);
        Assert.True(gp.desDialog.activeSelf);
        Engine.Run(0.2f);
        Assert.False(gp.desDialog.activeSelf);
        Assert.Equal("Go", DialogText.text);
    }
}
