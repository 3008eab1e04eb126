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

    [Fact]
    public void DialogTriggerShowsItsLineForThePlayerOnlyAndSwitchesOff()
    {
        var level = OpenLevel(0);
        Engine.Run(8f);
        var garage = Find<DialogTriggerScript>();
        garage.isMissionComplete = false;
        var crate = Scenes.Make("Crate");
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<SphereCollider>();
        crate.transform.position = garage.transform.position;
        Engine.Frame();
        Assert.True(garage.gameObject.activeSelf);
        Assert.False(GPHelperMethodsScript.Instance.desDialog.activeSelf);

        level.player.transform.position = garage.transform.position;
        Engine.Run(1f);
        Assert.False(garage.gameObject.activeSelf);
        Assert.True(GPHelperMethodsScript.Instance.desDialog.activeSelf);
        Assert.StartsWith("Well done", DialogText.text);
    }
}
