// The start plays the engine's part: this builds the showroom scene as the editor holds it, hands
// typed button clicks to the scripts by name, runs frames and tells what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShowroomScene
{
    /// <summary>
    /// After the scene is built, and after each button, fire or hit, this many frames of
    /// EngineLoop.FrameStep run. 5 × 1/60 s rounds to exactly 5 frames, about 0.083 s of game time,
    /// so a CloseDoorC door turning at 90 degrees a second moves 7.5 degrees per command.
    /// </summary>
    public const int FramesAfterCommand = 5;
    public readonly Manager manager;
    public readonly Gdpr gdpr;

    public ShowroomScene()
    {
        // Clears the objects left by an earlier scene and sets SceneManager.requestedScene back to
        // -1, so a new showroom starts empty and Screen prints no scene line until a script asks
        // for a scene.
        EngineLoop.Reset();
        // Camera.main returns the first active object that holds a Camera, and this is the only
        // one, so Screen reports this object's position.
        new GameObject("Main Camera").AddComponent<Camera>().transform.localPosition = new Vector3(0, 1.5f, -6);
        manager = new GameObject("Manager").AddComponent<Manager>();
        manager.lightSpot = new GameObject("Spotlight").AddComponent<Light>();
        manager.lightSpot.spotAngle = 11;
        manager.lightSpot.intensity = 0;
        // Select passes each name with its index, so Car switches on only index 0, Lambo; the
        // other six cars start hidden, and ShownCar finds the first active one.
        manager.objects = new[] { "Lambo", "SportL", "Muscle", "Model_1", "ICC_Truck", "Police_VAN", "atv" }.Select(Car).ToArray();
        // Screen reads body materials 4 to 6 and rim materials 4 to 7 by index, so these arrays
        // need at least 7 and 8 entries.
        manager.car_materials = Enumerable.Range(0, 9).Select(i => new Material { name = "car " + i }).ToArray();
        manager.car_rims_materials = Enumerable.Range(0, 8).Select(i => new Material { name = "rim " + i }).ToArray();
        // Panel gives each panel a CanvasGroup at alpha 0, and Label gives each label an Outline;
        // Screen's Alpha and Outlined read those components and would fail without them.
        manager.colorChassis = Panel("colorChassis");
        manager.colorWheels = Panel("colorWheels");
        manager.colorChassisText = Label("colorChassisText");
        manager.colorWheelsText = Label("colorWheelsText");
        manager.hideUIGameObject = new GameObject("hideUIGameObject");
        manager.doorsControlImage = new GameObject("doorsControlImage");
        // Screen reads children 0 to 2 of doorsControlImage with GetChild, so fewer than three
        // buttons would throw.
        for (int i = 0; i < 3; i++)
            Child(manager.doorsControlImage, "door button " + i);
        manager.upWeeelsImage = new GameObject("upWeeelsImage");
        manager.colorsPane = new GameObject("colorsPane");
        manager.levels = Panel("levels");
        gdpr = new GameObject("Gdpr").AddComponent<Gdpr>();
        gdpr.personalizedToggle = new GameObject("personalizedToggle").AddComponent<Toggle>();
        gdpr.privacyButton = new GameObject("privacyButton");
        gdpr.panelForGdpr = new GameObject("panelForGdpr");
        gdpr.panelForGdpr.SetActive(false);
        // Runs the first frames so that each active script's Start has run before the first
        // Screen; scripts on the hidden cars wait until their car is switched on.
        EngineLoop.Run(FramesAfterCommand * EngineLoop.FrameStep);
    }

    /// <summary>
    /// Gives the first active car in array order; First throws if all seven are hidden.
    /// </summary>
    public GameObject ShownCar => manager.objects.First(car => car.activeSelf);

    // A button by name, with its number where it takes one, "toggle" (a click on the consent
    // toggle), "fire", "hit" or "wait S"; false when no script has that button.
    public bool Command(string line)
    {
        // Empty entries are dropped, so extra spaces between words do not matter, and a blank line
        // yields no words and runs no frames.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        if (words[0] == "wait")
        {
            // The seconds become whole frames: "wait 0.5" runs Round(0.5 / (1/60)) = 30 frames.
            // This branch returns before the five frames that follow a button.
            EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return true;
        }
        if (words[0] == "toggle")
        {
            // Only flips the toggle's value. No script is called and no frame runs here, so
            // scripts that read isOn see the change in the next frames that run.
            gdpr.personalizedToggle.isOn = !gdpr.personalizedToggle.isOn;
            return true;
        }
        // fire and hit fall through to the five frames below, as a button does. hit hands a
        // collision carrying no data to every object holding BulletScript, which leaves the bullet
        // parents out.
        if (words[0] == "fire")
            Fire();
        else if (words[0] == "hit")
            foreach (GameObject bullet in Bullets().Where(o => o.GetComponent<BulletScript>() != null))
                bullet.SendMessage("OnCollisionEnter", new Collision());
        else
        {
            // Picks the first object in scene order whose first MonoBehaviour declares a public
            // instance method with exactly the word's name. DeclaredOnly keeps inherited members
            // such as StartCoroutine from matching, and other scripts on the same object are not
            // looked at.
            MonoBehaviour script = EngineLoop.Objects.Select(o => o.GetComponent<MonoBehaviour>())
                .FirstOrDefault(s => s != null && s.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
            if (script == null)
                return false;
            int number;
            // A missing or non-numeric second word leaves number at 0, so "select" acts as "select
            // 0".
            int.TryParse(words.ElementAtOrDefault(1), out number);
            // SendMessage invokes the method on each script of that object; EngineLoop.Send passes
            // the number only to a method that takes a parameter.
            script.gameObject.SendMessage(words[0], number);
        }
        EngineLoop.Run(FramesAfterCommand * EngineLoop.FrameStep);
        return true;
    }

    // Puts a bullet into the scene as its prefab would: a parent with bulletParentDestroyer holding
    // the bullet, switched on so that the bullet's OnEnable pushes it.
    static void Fire()
    {
        // Built switched off so that adding the scripts sends no OnEnable yet; the bullet's
        // Rigidbody is then in place before BulletScript's OnEnable runs.
        GameObject parent = new GameObject("bullet parent");
        parent.SetActive(false);
        parent.AddComponent<bulletParentDestroyer>();
        GameObject bullet = Child(parent, "bullet");
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BulletScript>();
        // Switching on sends OnEnable to the scripts of the parent and of its active children;
        // their Start waits for the next frame run.
        parent.SetActive(true);
    }

    /// <summary>
    /// Holds both bullets and their parents. Objects handed to Destroy leave EngineLoop.Objects at
    /// the end of a frame, so they drop out of this list and off the screen.
    /// </summary>
    public static GameObject[] Bullets() => EngineLoop.Objects
        .Where(o => o.GetComponent<BulletScript>() != null || o.GetComponent<bulletParentDestroyer>() != null).ToArray();

    // Scene 1, the loader, as the editor holds it: one object with LoadLevel.
    public static void LoadLoaderScene()
    {
        // Afterwards Camera.main finds no camera, so Screen would fail; the start returns right
        // after this.
        EngineLoop.Reset();
        new GameObject("Loader").AddComponent<LoadLevel>();
        // One frame runs LoadLevel's Start, which calls LoadSceneAsync with LoadLevel.levelIndex,
        // so requestedScene then holds the level rather than 1.
        EngineLoop.RunFrame();
    }

    public string Screen()
    {
        GameObject car = ShownCar;
        Material[] body = manager.car_materials, rims = manager.car_rims_materials;
        RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
        WheelCollider[] wheels = car.transform.GetComponentsInChildren<WheelCollider>();
        // Lists each bullet or parent by name; only those with a Rigidbody add their velocity,
        // which Vector3.ToString prints with two decimals.
        string bullets = string.Join(", ", Bullets().Select(o => o.name + (o.GetComponent<Rigidbody>() == null ? "" : " moving " + o.GetComponent<Rigidbody>().velocity)));
        // Names containing Truck show body materials 4 to 6 and rims 4 and 5, and names containing
        // atv show rims 6 and 7; otherwise body and rims come from Manager's GetMaterialForCar and
        // GetMaterialForCarRim for that name. The door angle is the first CloseDoorC's, and
        // suspension is read from the FL and RL wheels.
        string[] lines =
        {
            $"car {Array.IndexOf(manager.objects, car)} {car.name}, camera at {Camera.main.transform.localPosition}",
            $"shown: colorsPane {Shown(manager.colorsPane)}, hideUIGameObject {Shown(manager.hideUIGameObject)}, doorsControlImage {Shown(manager.doorsControlImage)} "
                + $"(buttons {string.Join(" ", Enumerable.Range(0, 3).Select(i => Shown(manager.doorsControlImage.transform.GetChild(i).gameObject)))}), "
                + $"upWeeelsImage {Shown(manager.upWeeelsImage)}",
            $"panels: chassis {Alpha(manager.colorChassis)} outline {Outlined(manager.colorChassisText)}, "
                + $"wheels {Alpha(manager.colorWheels)} outline {Outlined(manager.colorWheelsText)}, levels {Alpha(manager.levels)}",
            "body " + Colours(car.name.Contains("Truck") ? new[] { body[4], body[5], body[6] } : new[] { manager.GetMaterialForCar(car.name) })
                + ", rims " + Colours(car.name.Contains("Truck") ? new[] { rims[4], rims[5] } : car.name.Contains("atv") ? new[] { rims[6], rims[7] } : new[] { manager.GetMaterialForCarRim(car.name) }),
            $"doors {(CloseDoorC.open ? "open" : "shut")}, door angle {car.transform.GetComponentsInChildren<CloseDoorC>()[0].transform.localEulerAngles.y:F1}; "
                + $"suspension front {wheels.First(w => w.name == "FL").suspensionDistance:F2}, rear {wheels.First(w => w.name == "RL").suspensionDistance:F2}",
            $"low beam {controller.lowBeamHeadLightsOn}, high beam {controller.highBeamHeadLightsOn}, indicators {controller.indicatorsOn}; "
                + $"spotlight {manager.lightSpot.spotAngle:F0} degrees, intensity {manager.lightSpot.intensity:F2}",
            $"saved: car {PlayerPrefs.GetInt("car", -1)}, rim {PlayerPrefs.GetInt("rim", -1)}, gdpr {PlayerPrefs.GetInt("gdpr", -1)}; "
                + $"consent toggle {(gdpr.personalizedToggle.isOn ? "on" : "off")}, consent panel {Shown(gdpr.panelForGdpr)}, privacy button {Shown(gdpr.privacyButton)}",
            "bullets: " + (bullets == "" ? "none" : bullets),
        };
        // The scene line appears only once a script has asked for a scene, since Reset sets
        // requestedScene to -1.
        string scene = SceneManager.requestedScene < 0 ? "" : Environment.NewLine
            + $"scene asked: {SceneManager.requestedScene}, LoadLevel.levelIndex {LoadLevel.levelIndex}, RCC_Demo.selectedCarIndex {RCC_Demo.selectedCarIndex}";
        return string.Join(Environment.NewLine, lines) + scene;
    }

    /// <summary>
    /// Reads activeSelf only, so an object under a hidden parent still reads shown.
    /// </summary>
    static string Shown(GameObject go) => go.activeSelf ? "shown" : "hidden";
    /// <summary>
    /// Formats with F2 in the current culture, which Program sets to invariant, so alpha 0.5 prints
    /// 0.50.
    /// </summary>
    static string Alpha(GameObject panel) => panel.GetComponent<CanvasGroup>().alpha.ToString("F2");
    static string Outlined(Text label) => "#" + ColorUtility.ToHtmlStringRGB(label.GetComponent<Outline>().effectColor);
    /// <summary>
    /// ToHtmlStringRGB drops alpha and rounds each channel: white gives #FFFFFF, and Color.yellow
    /// (1, 0.92, 0.016) gives #FFEB04.
    /// </summary>
    static string Colours(Material[] materials) => string.Join(" ", materials.Select(m => m == null ? "-" : "#" + ColorUtility.ToHtmlStringRGB(m.color)));

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Each car gets the controller with control on and low beam lit, four wheel colliders at
    /// suspension 0.2 (the stub default is 0.3), and a Door child with CloseDoorC; index is the
    /// car's place in Select.
    /// </summary>
    static GameObject Car(string name, int index)
    {
        GameObject car = new GameObject(name);
        RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3>();
        controller.canControl = true;
        controller.lowBeamHeadLightsOn = true;
        foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
            Child(car, wheel).AddComponent<WheelCollider>().suspensionDistance = 0.2f;
        Child(car, "Door").AddComponent<CloseDoorC>();
        car.SetActive(index == 0);
        return car;
    }

    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        // Panels start invisible; a Fade.In over s seconds then raises alpha by 1/s each second.
        panel.AddComponent<CanvasGroup>().alpha = 0;
        return panel;
    }

    static Text Label(string name)
    {
        GameObject label = new GameObject(name);
        // The outline starts white, so Screen prints #FFFFFF until a script changes effectColor.
        label.AddComponent<Outline>().effectColor = Color.white;
        return label.AddComponent<Text>();
    }
}
