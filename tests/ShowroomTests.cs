/*
 * Tests the showroom by sending text commands to a fresh ShowroomScene and then checking Manager
 * fields, PlayerPrefs and scene objects. Building a scene already runs some frames, so values that
 * change over time, such as the spotlight angle, start partway along. PlayerPrefs persist between
 * scenes within one test. Static fields such as CloseDoorC.open, LoadLevel.levelIndex,
 * RCC_Demo.selectedCarIndex and SceneManager.requestedScene carry state across scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShowroomTests : SceneTest
{
    [Fact]
    public void OpeningShowsTheFirstCarWithTheSavedPaint()
    {
        // The shared door flag is set to open first, to show that opening a scene resets it to
        // closed.
        CloseDoorC.open = true;
        ShowroomScene scene = new ShowroomScene();
        Manager m = scene.manager;
        Assert.Same(m.objects[0], scene.ShownCar);
        Assert.False(CloseDoorC.open);
        // With empty prefs, opening stores paint index 8, which shows as #630000, while the rims
        // take #383838.
        Assert.Equal(8, PlayerPrefs.GetInt("car"));
        Assert.Equal(Html("#630000FF"), m.colorChanged);
        Assert.Equal(Html("#383838FF"), m.car_rims_materials[0].color);
        Assert.True(m.colorsPane.activeSelf);
        Assert.False(m.doorsControlImage.transform.GetChild(0).gameObject.activeSelf);

        Run(scene, "carColor 3", "carRimColor 1");
        // A second scene in the same test reads the prefs these commands wrote, so body colour 3
        // and rim colour 1 come back as the saved paint.
        m = new ShowroomScene().manager;
        Assert.Equal(Html("#FFAE00FF"), m.colorChanged);
        Assert.Equal(Color.green, m.car_rims_materials[0].color);
    }

    [Fact]
    public void NextShowsTheNextCarWithItsButtonsAndResetsTheSpotlight()
    {
        ShowroomScene scene = new ShowroomScene();
        Run(scene, "carColor 5", "wait 10", "Next");
        Manager m = scene.manager;
        Assert.Same(m.objects[2], scene.ShownCar);
        Assert.True(m.hideUIGameObject.activeSelf && m.colorsPane.activeSelf && m.upWeeelsImage.activeSelf);
        Assert.True(m.doorsControlImage.transform.GetChild(0).gameObject.activeSelf);
        // Paint chosen before Next carries over: the new car starts fading to colour 5.
        Assert.True(m.isColorChanged);
        Assert.Equal(Html("#00635FFF"), m.colorChanged);
        // Next resets the spotlight to 11 degrees, and it widens by 2 degrees a frame, so right
        // after a command it sits at 11 plus two for each frame the scene runs afterwards.
        Assert.Equal(11 + 2 * ShowroomScene.FramesAfterCommand, m.lightSpot.spotAngle);
        Assert.Equal(1, m.lightSpot.intensity);

        Run(scene, "Previous", "Previous");
        // From car 2, Previous goes to 0 and then wraps to 6, never stopping at 1. Car 6 hides the
        // colour, door and wheel buttons.
        Assert.Same(m.objects[6], scene.ShownCar);
        Assert.False(m.colorsPane.activeSelf || m.doorsControlImage.activeSelf || m.upWeeelsImage.activeSelf);
    }

    [Fact]
    public void BrowsingSkipsCarOneAndWrapsAtBothEnds()
    {
        ShowroomScene scene = new ShowroomScene();
        Manager m = scene.manager;
        // Visit presses one button six times and records the index of the shown car after each
        // press. Next from 0 gives 2 to 6 and wraps to 0, and Previous gives 6 down to 2 and then
        // 0.
        int[] Visit(string button) => Enumerable.Range(0, 6).Select(_ =>
        {
            Run(scene, button);
            return System.Array.IndexOf(m.objects, scene.ShownCar);
        }).ToArray();
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 0 }, Visit("Next"));
        Assert.Equal(new[] { 6, 5, 4, 3, 2, 0 }, Visit("Previous"));
    }

    [Fact]
    public void TrucksAndVansMoveTheCameraAndHideTheUiOtherCarsPutItBack()
    {
        ShowroomScene scene = new ShowroomScene();
        Manager m = scene.manager;
        // Positions are compared as strings with " ui" added when the UI shows, so both the camera
        // spot and the UI state must match. Cars 4 and 5 move the camera to the truck and van
        // spots and hide the UI, and car 6 puts both back.
        string start = Camera.main.transform.localPosition + " ui", truck = "(-7.00, 4.00, 6.00)", van = "(-3.90, 3.00, 2.40)";
        string[] places = new[] { "Next", "Next", "Next", "Next", "Next", "Previous", "Previous", "Previous" }.Select(button =>
        {
            Run(scene, button);
            return Camera.main.transform.localPosition + (m.hideUIGameObject.activeSelf ? " ui" : "");
        }).ToArray();
        Assert.Equal(new[] { start, start, truck, van, start, van, truck, start }, places);
    }

    [Fact]
    public void PaintingFadesTheBodyAndStopsOnceTheColourIsReached()
    {
        ShowroomScene scene = new ShowroomScene();
        Manager m = scene.manager;
        Run(scene, "wait 1", "carColor 3");
        Assert.Equal(3, PlayerPrefs.GetInt("car"));
        Assert.True(m.isColorChanged);
        // Right after the command the body is still fading, so it has not yet reached #FFAE00.
        Assert.NotEqual(Html("#FFAE00FF"), m.car_materials[0].color);
        Run(scene, "wait 10");
        Assert.Equal(Html("#FFAE00FF"), m.car_materials[0].color);
        Assert.False(m.isColorChanged);
        Assert.True(m.isWithShaderColorCode(0));

        Run(scene, "Next", "Next", "Next", "carColor 0", "wait 10");
        // With car 4 shown, colour 0 paints materials 4 to 6 blue, and isWithShaderColorCode(0)
        // then turns false.
        Assert.All(new[] { 4, 5, 6 }, i => Assert.Equal(Color.blue, m.car_materials[i].color));
        Assert.False(m.isWithShaderColorCode(0));
    }

    [Fact]
    public void PaintingTheRimsSavesTheChoiceAndPaintsTheCarsRimMaterials()
    {
        ShowroomScene scene = new ShowroomScene();
        Manager m = scene.manager;
        Run(scene, "carRimColor 7");
        Assert.Equal(7, PlayerPrefs.GetInt("rim"));
        // Rim index 7 is saved and maps to #00FFF4.
        Assert.Equal(Html("#00FFF4FF"), m.car_rims_materials[0].color);
    }

    [Fact]
    public void EachKindOfCarNameTakesItsOwnMaterials()
    {
        ShowroomScene scene = new ShowroomScene();
        Manager m = scene.manager;
        Run(scene, "Next", "Next", "carRimColor 3");
        // Car 3, named Model_1, maps to material 3, and rim colour 3 is red.
        Assert.Same(m.car_materials[3], m.GetMaterialForCar("Model_1"));
        Assert.Equal(Color.red, m.car_rims_materials[3].color);
        Run(scene, "Next", "carRimColor 4");
        Assert.Equal(Color.black, m.car_rims_materials[4].color);
        // Car 4 paints rim materials 4 and 5 together.
        Assert.Equal(Color.black, m.car_rims_materials[5].color);
        Run(scene, "carRimColor 9");
        Assert.Equal(Html("#042200FF"), m.car_rims_materials[4].color);
        Assert.Equal(Html("#042200FF"), m.car_rims_materials[5].color);
        Run(scene, "Next", "carRimColor 1");
        Assert.Same(m.car_materials[7], m.GetMaterialForCar("Police_VAN"));
        // Car 5 is looked up as Police_VAN with material 7 but paints rim material 3.
        Assert.Equal(Color.green, m.car_rims_materials[3].color);
        Run(scene, "Next", "carRimColor 2");
        Assert.Equal(Color.yellow, m.car_rims_materials[6].color);
        // Car 6 paints rim materials 6 and 7.
        Assert.Equal(Color.yellow, m.car_rims_materials[7].color);
        Assert.Same(m.car_materials[8], m.GetMaterialForCar("LamboMotor_last"));
        Assert.Null(m.GetMaterialForCar("atv"));
        // A paintable name without materials of its own is left as it is.
        scene.ShownCar.name = "Maz";
        Run(scene, "carColor 2", "carRimColor 2", "wait 1");
    }

    [Fact]
    public void ColourPanelsShowOneAtATimeWithTheLabelOutlined()
    {
        ShowroomScene scene = new ShowroomScene();
        Manager m = scene.manager;
        Run(scene, "toggleColorChassis");
        // Right after the toggle the chassis panel is mid-fade, and a green outline marks its
        // label as active.
        Assert.InRange(m.colorChassis.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        Assert.Equal(Color.green, m.colorChassisText.GetComponent<Outline>().effectColor);
        Run(scene, "wait 1", "toggleColorWheels", "wait 1");
        Assert.Equal(0, m.colorChassis.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1, m.colorWheels.GetComponent<CanvasGroup>().alpha);
        // Opening the wheels panel fades the chassis panel fully out and turns its label outline
        // back to white.
        Assert.Equal(Color.white, m.colorChassisText.GetComponent<Outline>().effectColor);
        Assert.Equal(Color.green, m.colorWheelsText.GetComponent<Outline>().effectColor);
    }

    [Fact]
    public void DoorsSwingOpenAndShutWithTheSharedState()
    {
        ShowroomScene scene = new ShowroomScene();
        Transform door = scene.ShownCar.transform.GetComponentsInChildren<CloseDoorC>()[0].transform;
        Run(scene, "toggleDoors", "wait 1");
        Assert.True(CloseDoorC.open);
        Assert.True(door.localEulerAngles.y > 0);
        Run(scene, "toggleDoors", "wait 1");
        Assert.False(CloseDoorC.open);
        // Closing brings the door's angle back to exactly zero.
        Assert.Equal(0, door.localEulerAngles.y);
    }

    [Fact]
    public void SuspensionMovesEachPairBetweenItsTwoHeights()
    {
        ShowroomScene scene = new ShowroomScene();
        WheelCollider[] wheels = scene.ShownCar.transform.GetComponentsInChildren<WheelCollider>();
        // Distances are rounded to three places so that float noise does not break the comparison.
        double[] Heights() => wheels.Select(w => System.Math.Round(w.suspensionDistance, 3)).ToArray();
        Run(scene, "toggleUpFrontWheels");
        // The first two colliders are the pair the front toggle raises to 1, while the other pair
        // stays at 0.2.
        Assert.Equal(new[] { 1, 1, 0.2, 0.2 }, Heights());
        Run(scene, "toggleUpBackWheels", "toggleUpFrontWheels");
        // Raising the rear pair and toggling the front pair again swaps the heights.
        Assert.Equal(new[] { 0.2, 0.2, 1, 1 }, Heights());
    }

    [Fact]
    public void LightsGoToHighBeamOnlyOnAPlayerCarAndHazardsGoOn()
    {
        ShowroomScene scene = new ShowroomScene();
        RCC_CarControllerV3 car = scene.ShownCar.GetComponent<RCC_CarControllerV3>();
        car.AIController = true;
        Run(scene, "toggleHead");
        // While the car is AI-controlled, the head-light toggle does not switch the high beam on.
        Assert.False(car.highBeamHeadLightsOn);
        car.AIController = false;
        Run(scene, "toggleHead", "toggleAvari");
        Assert.True(car.highBeamHeadLightsOn && car.lowBeamHeadLightsOn);
        // On a player car both beams come on, and the hazard command sets every indicator.
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.All, car.indicatorsOn);
    }

    [Fact]
    public void SpotlightWidensToSeventyFiveDegreesAndFullBrightness()
    {
        ShowroomScene scene = new ShowroomScene();
        Assert.Equal(11 + 2 * ShowroomScene.FramesAfterCommand, scene.manager.lightSpot.spotAngle);
        Run(scene, "wait 1");
        Assert.Equal(75, scene.manager.lightSpot.spotAngle);
        // After a second the angle has stopped at 75 and the intensity at 1.
        Assert.Equal(1, scene.manager.lightSpot.intensity, 3);
    }

    [Fact]
    public void LevelPickerFadesInAndOut()
    {
        ShowroomScene scene = new ShowroomScene();
        CanvasGroup levels = scene.manager.levels.GetComponent<CanvasGroup>();
        Run(scene, "StartGG", "wait 1");
        Assert.Equal(1, levels.alpha);
        Run(scene, "StartGG", "wait 1");
        // StartGG fades the level picker in and the next StartGG fades it out.
        Assert.Equal(0, levels.alpha);
    }

    [Fact]
    public void EachLevelButtonKeepsLevelAndCarAndTheLoaderAsksForTheLevel()
    {
        // Each pass builds a new scene with one Next, so car 2 is selected. A level button
        // requests scene 1, the loader, and stores level n as index n+1, which the loader then
        // requests.
        for (int level = 1; level <= 5; level++)
        {
            ShowroomScene scene = new ShowroomScene();
            Run(scene, "Next", "Level" + level);
            Assert.Equal(1, SceneManager.requestedScene);
            Assert.Equal(level + 1, LoadLevel.levelIndex);
            Assert.Equal(2, RCC_Demo.selectedCarIndex);
            ShowroomScene.LoadLoaderScene();
            Assert.Equal(level + 1, SceneManager.requestedScene);
        }
    }
}
