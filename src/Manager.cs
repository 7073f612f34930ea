/*
 * Runs a car showroom that shows one car from objects at a time, lets the user cycle cars, repaint
 * the body and rims, and toggle lights, doors and suspension height. Next and Previous step
 * activeObjectIdx, which skips index 1, and reconfigure the camera and UI panes from substring
 * tests on the car's name. Body paint is two-stage: carColor only stores a target in colorChanged
 * and raises isColorChanged, and Update then blends the shared material toward that target each
 * frame until they match. Rim paint is written straight to the materials. Start must run before
 * the colour toggles, because it fetches the CanvasGroups they read, and it seeds the "car" and
 * "rim" PlayerPrefs keys that later switches reread.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


// Main manager script of the showroom. Controls the UI, switches and paints the cars.
public class Manager : MonoBehaviour {

    /// <summary>
    /// Next and Previous both step over index 1 when moving one step, so the car at that index is
    /// reached only through a wrap-around in Previous.
    /// </summary>
    public GameObject[] objects;		// Cars to choose from.
    /// <summary>
    /// Index of the car on show; the Level methods hand it to RCC_Demo.selectedCarIndex before
    /// loading the next scene.
    /// </summary>
    int activeObjectIdx = 0;
    /// <summary>
    /// Shared body materials. GetMaterialForCar returns elements 0 to 3 and 5 to 8, and Update's
    /// truck branch blends elements 4, 5 and 6, so any renderer using one of these materials
    /// changes colour with it.
    /// </summary>
    public Material[] car_materials;
    /// <summary>
    /// Rim materials: Truck names use elements 4 and 5, atv names use 6 and 7, and the remaining
    /// cars use the element chosen by GetMaterialForCarRim.
    /// </summary>
    public Material[] car_rims_materials;

    /// <summary>
    /// Car currently on show. Set by SetActiveObject, Next and Previous, and every name test in
    /// this class reads its transform.name.
    /// </summary>
    GameObject activeObject;
    /// <summary>
    /// Reset to angle 11 and intensity 1 on each car switch, then widened step by step by doLight.
    /// </summary>
    public Light lightSpot;
    private int totalVertexCount;
    private int totalTriangles;
    private int lodCount;

    private int meshCount;

    Quaternion originalRotation;
    float size;

    public float cameraDistance = 15f;		// Distance of the cameras to the active car. 
    public float turnAnglePerSecond = 90.0f;
    public Vector3 cameraOffset = new Vector3(0, 1, 0);

    /// <summary>
    /// Chassis colour panel; its CanvasGroup alpha is read as the open/closed state by both colour
    /// toggles.
    /// </summary>
    public GameObject colorChassis;
    public GameObject colorWheels;
    /// <summary>
    /// Hidden while a Truck or VAN name is on show and shown for every other car.
    /// </summary>
    public GameObject hideUIGameObject;
    public Text colorChassisText;
    public Text colorWheelsText;
    CanvasGroup colorChassisCanvasGroup;
    CanvasGroup colorRimsCanvasGroup;
    /// <summary>
    /// Target colour of the body blend; written only by carColor and read each frame by Update.
    /// </summary>
    public Color colorChanged;
    /// <summary>
    /// Raised by carColor and lowered by Update once the looked-up material colour equals
    /// colorChanged.
    /// </summary>
    public bool isColorChanged = false;

    /// <summary>
    /// Door control group. Next and Previous switch its children 0, 1 and 2 on and off by child
    /// index.
    /// </summary>
    public GameObject doorsControlImage;
    public GameObject upWeeelsImage;

    /// <summary>
    /// Colour pane, active only while CanColor accepts the shown car's name.
    /// </summary>
    public GameObject colorsPane;
    /// <summary>
    /// Level selection panel, faded in and out by StartGG through its CanvasGroup alpha.
    /// </summary>
    public GameObject levels;


    // Start is called before the first frame update
    void Start() {
        // Resets the static flag that toggleDoors flips, so each run of Start begins with it
        // false.
        CloseDoorC.open = false;
        // Records the camera's local position before any switch; Next and Previous restore it for
        // cars that are neither Truck nor VAN.
        localCameraPosition = Camera.main.transform.localPosition;
        // Shows car 0 first, since activeObjectIdx starts at 0.
        SetActiveObject(objects[activeObjectIdx]);

        // The colour pane is shown only for names CanColor accepts.
        if (CanColor(activeObject.transform.name))
        {
            colorsPane.SetActive(true);
        }
        else
        {
            colorsPane.SetActive(false);
        }

        // The first door control child starts hidden, matching what Next does for the car at index
        // 0.
        doorsControlImage.transform.GetChild(0).gameObject.SetActive(false);

        // GetInt returns the -1 default only when the key is absent. In that case body colour
        // index 8 is stored, so carColor below always receives a stored value.
        if (PlayerPrefs.GetInt("car", -1) == -1)
        {
            PlayerPrefs.SetInt("car", 8);
        }

        // A missing "rim" key defaults to 10 the same way.
        if (PlayerPrefs.GetInt("rim", -1) == -1)
        {
            PlayerPrefs.SetInt("rim", 10);
        }

        // Reapplies the saved colours. This needs activeObject, so it must follow SetActiveObject.
        // carColor starts a blend rather than painting at once.
        carColor(PlayerPrefs.GetInt("car"));
        carRimColor(PlayerPrefs.GetInt("rim"));

        // The colour toggles dereference these CanvasGroups, so they can only be used once Start
        // has run.
        colorRimsCanvasGroup = colorWheels.GetComponent<CanvasGroup>();
        colorChassisCanvasGroup = colorChassis.GetComponent<CanvasGroup>();

    }

    /// <summary>
    /// Closes the rim panel if it is visible, then flips the chassis panel. A green outline marks
    /// the open panel and white a closed one. Because any alpha above 0 counts as open, a press
    /// during a fade-in fades the panel out again.
    /// </summary>
    public void toggleColorChassis()
    {
        if (colorRimsCanvasGroup.alpha > 0)
        {
            colorWheelsText.GetComponent<Outline>().effectColor = Color.white;
            Fade.Out(colorWheels, 1f);
        }

        if (colorChassisCanvasGroup.alpha > 0)
        {
            colorChassisText.GetComponent<Outline>().effectColor = Color.white;
            Fade.Out(colorChassis, 1f);
        } else
        {
            colorChassisText.GetComponent<Outline>().effectColor = Color.green;
            Fade.In(colorChassis, 1f);
        }
    }

    /// <summary>
    /// Sets the indicators to All when they hold any other value; when they are already All, the
    /// call changes nothing.
    /// </summary>
    public void toggleAvari()
    {
        RCC_CarControllerV3 c = activeObject.transform.GetComponent<RCC_CarControllerV3>();
        if (c.indicatorsOn != RCC_CarControllerV3.IndicatorsOn.All)
        {
            c.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.All;
        }
        
    }

    /// <summary>
    /// Acts only when the car is controllable and not AI-driven, and only from the low-beam-only
    /// state: it turns on the high beam and leaves the low beam on. Next calls it on the outgoing
    /// car.
    /// </summary>
    public void toggleHead()
    {
        RCC_CarControllerV3 c = activeObject.transform.GetComponent<RCC_CarControllerV3>();
        if (c.canControl && !c.AIController)
        {
            if (!c.highBeamHeadLightsOn && c.lowBeamHeadLightsOn)
            {
                c.highBeamHeadLightsOn = true;
                c.lowBeamHeadLightsOn = true;
            }
        }
    }

    /// <summary>
    /// Mirror of toggleColorChassis with the panels swapped: it closes the chassis panel if
    /// visible, then flips the rim panel.
    /// </summary>
    public void toggleColorWheels()
    {
        if (colorChassisCanvasGroup.alpha > 0)
        {
            colorChassisText.GetComponent<Outline>().effectColor = Color.white;
            Fade.Out(colorChassis, 1f);
        }

        if (colorRimsCanvasGroup.alpha > 0)
        {
            colorWheelsText.GetComponent<Outline>().effectColor = Color.white;
            Fade.Out(colorWheels, 1f);
        }
        else
        {
            colorWheelsText.GetComponent<Outline>().effectColor = Color.green;
            Fade.In(colorWheels, 1f);
        }
    }

    /// <summary>
    /// Flips the static CloseDoorC.open flag that Start resets to false.
    /// </summary>
    public void toggleDoors()
    {
        CloseDoorC.open = !CloseDoorC.open;
    }

    /// <summary>
    /// Finds the front wheel colliders by "FL" and "FR" in their transform names; if several names
    /// match, the last one in the child order wins. Nothing changes unless both are found.
    /// </summary>
    public void toggleUpFrontWheels() {
        WheelCollider[] wheel_colliders = activeObject.transform.GetComponentsInChildren<WheelCollider>();
        WheelCollider FL = null, FR = null;
        for (int i = 0; i < wheel_colliders.Length; i++)
        {
            if (wheel_colliders[i].transform.name.Contains("FL"))
            {
                FL = wheel_colliders[i]; 
            }

            if (wheel_colliders[i].transform.name.Contains("FR"))
            {
                FR = wheel_colliders[i];
            }

        }

        // The decision reads only FL. Example: FL at 0.2 is raised to 1.0 together with FR, and
        // the next press sees 1.0 > 0.2 and lowers both back by 0.8.
        if(FL != null && FR != null && FL.suspensionDistance <= 0.2f)
        {
            FL.suspensionDistance += 0.8f;
            FR.suspensionDistance += 0.8f;
        }
        else if (FL != null && FR != null)
        {
            FL.suspensionDistance -= 0.8f;
            FR.suspensionDistance -= 0.8f;
        }
    }

    /// <summary>
    /// Same raise-and-lower toggle as toggleUpFrontWheels for the rear pair, found by "RR" and "RL"
    /// in their names.
    /// </summary>
    public void toggleUpBackWheels()
    {
        WheelCollider[] wheel_colliders = activeObject.transform.GetComponentsInChildren<WheelCollider>();
        WheelCollider RR = null, RL = null;
        for (int i = 0; i < wheel_colliders.Length; i++)
        {
            if (wheel_colliders[i].transform.name.Contains("RR"))
            {
                RR = wheel_colliders[i];
            }

            if (wheel_colliders[i].transform.name.Contains("RL"))
            {
                RL = wheel_colliders[i];
            }

        }

        // Here the decision reads only RL, and the 0.8 step is applied to both rear colliders.
        if (RL != null && RR != null && RL.suspensionDistance <= 0.2f)
        {
            RR.suspensionDistance += 0.8f;
            RL.suspensionDistance += 0.8f;
        }
        else if (RL != null && RR != null)
        {
            RL.suspensionDistance -= 0.8f;
            RR.suspensionDistance -= 0.8f;
        }
    }

    
    /// <summary>
    /// The increments run as soon as the coroutine starts, before the yield, so each frame's call
    /// from Update adds one step. Example: after a switch sets the angle to 11, 32 frames of +2
    /// bring it to 75, where it stops. Intensity, reset to 1 by the switch, is not raised.
    /// </summary>
    IEnumerator doLight()
    {
        if (lightSpot.spotAngle < 75)
        {
            lightSpot.spotAngle += 2f;
        }

        if (lightSpot.intensity < 1)
        {
            lightSpot.intensity += 0.2f;
        }

        yield return new WaitForSeconds(0.2f);

    }

    // Update is called once per frame
    void Update() {

        // Re-enables the selected car if anything has deactivated it since the last frame.
        if (!objects[activeObjectIdx].gameObject.activeSelf)
        {
            objects[activeObjectIdx].gameObject.SetActive(true);
        }

        // A new coroutine is started every frame; its changes apply immediately and its wait only
        // keeps it alive for 0.2 seconds.
        StartCoroutine(doLight());



        // Truck names blend materials 4, 5 and 6. t = PingPong(Time.time, 100) / 100 rises from 0
        // to 1 over the first 100 seconds, then falls. Example: at Time.time 5, t is 0.05, so each
        // frame moves the colour 5% of the remaining distance. At Time.time 0, t is 0 and nothing
        // moves.
        if (isColorChanged && activeObject.transform.name.Contains("Truck"))
        {
            float t = Mathf.PingPong(Time.time, 100) / 100;
            car_materials[4].SetColor("_Color", Color.Lerp(car_materials[4].color, colorChanged, t));
            car_materials[5].SetColor("_Color", Color.Lerp(car_materials[5].color, colorChanged, t));
            car_materials[6].SetColor("_Color", Color.Lerp(car_materials[6].color, colorChanged, t));
        }
        else
        if (isColorChanged && CanColor(activeObject.transform.name) && GetMaterialForCar(activeObject.transform.name) != null)
        {
            // Other colourable cars blend the single material GetMaterialForCar returns. Names
            // that CanColor accepts but the lookup does not match give null and are skipped.
            float t = Mathf.PingPong(Time.time, 100) / 100;
            GetMaterialForCar(activeObject.transform.name).SetColor("_Color", Color.Lerp(GetMaterialForCar(activeObject.transform.name).color, colorChanged, t));
        }
        if (isColorChanged)
        {
            // After each fade step: the fade stops only when the single looked-up material matches
            // the target under Unity's approximate Color equality. Truck materials are not checked here.
            if(CanColor(activeObject.transform.name) && GetMaterialForCar(activeObject.transform.name) != null && colorChanged == GetMaterialForCar(activeObject.transform.name).color )
            isColorChanged = false;
        }



    }

    /// <summary>
    /// Stores the index under "rim", then sets the rim colour at once, with no blend. Indices 0 to
    /// 10 each select a colour; any other index is stored but paints nothing. Truck is tested
    /// before atv, so a name containing both takes the truck branch.
    /// </summary>
    public void carRimColor(int index)
    {
        PlayerPrefs.SetInt("rim", index);
        if (activeObject.transform.name.Contains("Truck"))
        {
            if (index == 0)
            {
                car_rims_materials[5].color = Color.blue;
                car_rims_materials[4].color = Color.blue;
            }
            if (index == 1)
            {
                car_rims_materials[5].color = Color.green;
                car_rims_materials[4].color = Color.green;

            }
            if (index == 2)
            {
                car_rims_materials[5].color = Color.yellow;
                car_rims_materials[4].color = Color.yellow;

            }
            if (index == 3)
            {
                car_rims_materials[5].color = Color.red;
                car_rims_materials[4].color = Color.red;
            }
            if (index == 4)
            {
                car_rims_materials[5].color = Color.black;
                car_rims_materials[4].color = Color.black;

            }
            if (index == 5)
            {
                Color col;
                // Colours without a Color constant are written as #RRGGBBAA strings and parsed on
                // every call.
                ColorUtility.TryParseHtmlString("#B98600FF", out col);
                car_rims_materials[5].color = col;
                car_rims_materials[4].color = col;
            }
            if (index == 6)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#FFAE00FF", out col);
                car_rims_materials[5].color = col;
                car_rims_materials[4].color = col;
            }
            if (index == 7)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#00FFF4FF", out col);
                car_rims_materials[5].color = col;
                car_rims_materials[4].color = col;
            }
            if (index == 8)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#F400D9FF", out col);
                car_rims_materials[5].color = col;
                car_rims_materials[4].color = col;
            }
            if (index == 9)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#042200FF", out col);
                car_rims_materials[5].color = col;
                car_rims_materials[4].color = col;
            }
            if (index == 10)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#383838FF", out col);
                car_rims_materials[5].color = col;
                car_rims_materials[4].color = col;
            }
        }
        else if (activeObject.transform.name.Contains("atv"))
        {
            // Elements 6 and 7 are also what GetMaterialForCarRim returns for Motor1 and Motor2,
            // so those cars share these rim materials.
            if (index == 0)
            {
                car_rims_materials[6].color = Color.blue;
                car_rims_materials[7].color = Color.blue;
            }
            if (index == 1)
            {
                car_rims_materials[6].color = Color.green;
                car_rims_materials[7].color = Color.green;

            }
            if (index == 2)
            {
                car_rims_materials[6].color = Color.yellow;
                car_rims_materials[7].color = Color.yellow;

            }
            if (index == 3)
            {
                car_rims_materials[6].color = Color.red;
                car_rims_materials[7].color = Color.red;
            }
            if (index == 4)
            {
                car_rims_materials[6].color = Color.black;
                car_rims_materials[7].color = Color.black;

            }
            if (index == 5)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#B98600FF", out col);
                car_rims_materials[6].color = col;
                car_rims_materials[7].color = col;
            }
            if (index == 6)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#FFAE00FF", out col);
                car_rims_materials[6].color = col;
                car_rims_materials[7].color = col;
            }
            if (index == 7)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#00FFF4FF", out col);
                car_rims_materials[6].color = col;
                car_rims_materials[7].color = col;
            }
            if (index == 8)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#F400D9FF", out col);
                car_rims_materials[6].color = col;
                car_rims_materials[7].color = col;
            }
            if (index == 9)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#042200FF", out col);
                car_rims_materials[6].color = col;
                car_rims_materials[7].color = col;
            }
            if (index == 10)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#383838FF", out col);
                car_rims_materials[6].color = col;
                car_rims_materials[7].color = col;
            }
        }
        else if (GetMaterialForCarRim(activeObject.transform.name) != null)
        {
            // GetMaterialForCarRim returns null for unmatched names, so cars outside its list skip
            // this branch.
            if (index == 0)
            {
                // Each case repeats the lookup, which returns the same element for the same name
                // as the branch test above.
                GetMaterialForCarRim(activeObject.transform.name).color = Color.blue;
            }
            if (index == 1)
            {
                GetMaterialForCarRim(activeObject.transform.name).color = Color.green;

            }
            if (index == 2)
            {
                GetMaterialForCarRim(activeObject.transform.name).color = Color.yellow;

            }
            if (index == 3)
            {
                GetMaterialForCarRim(activeObject.transform.name).color = Color.red;
            }
            if (index == 4)
            {
                GetMaterialForCarRim(activeObject.transform.name).color = Color.black;

            }
            if (index == 5)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#B98600FF", out col);
                GetMaterialForCarRim(activeObject.transform.name).color = col;
            }
            if (index == 6)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#FFAE00FF", out col);
                GetMaterialForCarRim(activeObject.transform.name).color = col;
            }
            if (index == 7)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#00FFF4FF", out col);
                GetMaterialForCarRim(activeObject.transform.name).color = col;
            }
            if (index == 8)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#F400D9FF", out col);
                GetMaterialForCarRim(activeObject.transform.name).color = col;
            }
            if (index == 9)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#042200FF", out col);
                GetMaterialForCarRim(activeObject.transform.name).color = col;
            }
            if (index == 10)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#383838FF", out col);
                GetMaterialForCarRim(activeObject.transform.name).color = col;
            }
        }
        
    }

    /// <summary>
    /// Stores the index under "car" and, for indices 0 to 10, sets the target colour and raises
    /// isColorChanged. No material is touched here; Update performs the blend. All three branches
    /// map each index to the same colour. An out-of-range index is saved but starts no blend,
    /// including when Start or a car switch rereads it.
    /// </summary>
    public void carColor(int index)
    {
        PlayerPrefs.SetInt("car", index);
        if (activeObject.transform.name.Contains("Truck"))
        {
            if (index == 0)
            {
                colorChanged = Color.blue;
                isColorChanged = true;
            }
            if (index == 1)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#744F00FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 2)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#5C6200FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 3)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#FFAE00FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 4)
            {
                colorChanged = Color.black;
                isColorChanged = true;

            }
            if (index == 5)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#00635FFF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 6)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#4B0043FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 7)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#006D0EFF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 8)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#630000FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 9)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#042200FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 10)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#383838FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
        }
        else if (activeObject.transform.name.Contains("atv"))
        {
            if (index == 0)
            {
                colorChanged = Color.blue;
                isColorChanged = true;

            }
            if (index == 1)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#744F00FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 2)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#5C6200FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 3)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#FFAE00FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 4)
            {
                colorChanged = Color.black;
                isColorChanged = true;

            }
            if (index == 5)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#00635FFF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 6)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#4B0043FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 7)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#006D0EFF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 8)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#630000FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 9)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#042200FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 10)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#383838FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
        }
        else
        {
            if (index == 0)
            {
                colorChanged = Color.blue;
                isColorChanged = true;

            }
            if (index == 1)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#744F00FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 2)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#5C6200FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 3)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#FFAE00FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 4)
            {
                colorChanged = Color.black;
                isColorChanged = true;
            }
            if (index == 5)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#00635FFF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 6)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#4B0043FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 7)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#006D0EFF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 8)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#630000FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 9)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#042200FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
            if (index == 10)
            {
                Color col;
                ColorUtility.TryParseHtmlString("#383838FF", out col);
                colorChanged = col;
                isColorChanged = true;
            }
        }
    }

    /// <summary>
    /// Ordered substring tests where the first match wins. "LamboMotor_last" must be tested before
    /// "Lambo", because it also contains that text. Motor2 and _VAN share element 7. Truck names
    /// return null here because Update handles them separately.
    /// </summary>
    public Material GetMaterialForCar(string carName)
    {
        if (carName.Contains("LamboMotor_last"))
        {
            return car_materials[8];
        }

        if (carName.Contains("Lambo"))
        {
            return car_materials[0];
        }

        if (carName.Contains("SportL"))
        {
            return car_materials[1];
        }


        if (carName.Contains("Muscle"))
        {
            return car_materials[2];
        }

        if (carName.Contains("ICC"))
        {
            return car_materials[5];
        }

        if (carName.Contains("Motor1"))
        {
            return car_materials[6];
        }

        if (carName.Contains("Motor2"))
        {
            return car_materials[7];
        }

        if (carName.Contains("Model_1"))
        {
            return car_materials[3];
        }

        if (carName.Contains("_VAN"))
        {
            return car_materials[7];
        }

        return null;

    }

    /// <summary>
    /// The result depends only on activeObjectIdx being 0, 1 or 2.
    /// </summary>
    public bool isWithShaderColorCode(int ind)
    {
        if(activeObjectIdx >= 0 && activeObjectIdx <= 2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Ordered substring tests where the first match wins. Lambo and Muscle both return element 0,
    /// Model_1 and _VAN both return element 3, and unmatched names, Truck among them, return null.
    /// </summary>
    public Material GetMaterialForCarRim(string carName)
    {
        if (carName.Contains("Lambo"))
        {
            return car_rims_materials[0];
        }

        if (carName.Contains("SportL"))
        {
            return car_rims_materials[1];
        }


        if (carName.Contains("Muscle"))
        {
            return car_rims_materials[0];
        }

        if (carName.Contains("Muscle"))
        {
            return car_rims_materials[5];
        }

        if (carName.Contains("Motor1"))
        {
            return car_rims_materials[6];
        }

        if (carName.Contains("Motor2"))
        {
            return car_rims_materials[7];
        }

        if (carName.Contains("Model_1"))
        {
            return car_rims_materials[3];
        }


        if (carName.Contains("_VAN"))
        {
            return car_rims_materials[3];
        }

        return null;

    }
    
    // Shows the next car.
    public void Next() {

        // Runs while activeObject is still the outgoing car, so the headlight change applies to
        // the car being left.
        toggleHead();
        objects[activeObjectIdx].gameObject.SetActive(false);
        // Steps forward, skipping index 1, then wraps. Example with five cars: 0 goes to 1 and is
        // bumped to 2; 4 goes to 5, which is at or past Length, so it wraps to 0. The wrap always
        // lands on 0, never on 1.
        activeObjectIdx++;
        if (activeObjectIdx == 1)
        {
            activeObjectIdx++;
        }
        if (activeObjectIdx >= objects.Length)
        {
            activeObjectIdx = 0;
        }
        objects[activeObjectIdx].gameObject.SetActive(true);
        activeObject = objects[activeObjectIdx];
        // Truck and VAN names get fixed camera values through KGFUtility and hide
        // hideUIGameObject; other cars restore the position recorded in Start.
        if (activeObject.transform.name.Contains("Truck") || activeObject.transform.name.Contains("VAN"))
        {
            
            if (!activeObject.transform.name.Contains("Truck") 
                && !activeObject.transform.name.Contains("VAN"))
            {
                
                Camera.main.transform.localPosition = localCameraPosition;
            }
            else
            if (activeObject.transform.name.Contains("Truck"))
            {
                KGFUtility.SetLPX(Camera.main.transform, -7f);
                KGFUtility.SetLPY(Camera.main.transform, 4f);
                KGFUtility.SetLPZ(Camera.main.transform, 6f);
            }
            else
            if (activeObject.transform.name.Contains("VAN"))
            {
                KGFUtility.SetLPX(Camera.main.transform, -3.9f);
                KGFUtility.SetLPY(Camera.main.transform, 3f);
                KGFUtility.SetLPZ(Camera.main.transform, 2.4f);
            }

            hideUIGameObject.SetActive(false);
        }
        else
        {
            hideUIGameObject.SetActive(true);
            Camera.main.transform.localPosition = localCameraPosition;
        }

        // For colourable cars the saved body colour is reapplied, which starts a new blend on the
        // incoming car's material.
        if (CanColor(activeObject.transform.name))
        {
            
            carColor(PlayerPrefs.GetInt("car"));
            colorsPane.SetActive(true);
            // Truck names show door controls 1 and 2 and hide control 0; other colourable cars
            // show control 0 instead.
            if (activeObject.transform.name.Contains("Truck"))
            {
                doorsControlImage.transform.GetChild(0).gameObject.SetActive(false);
                doorsControlImage.transform.GetChild(1).gameObject.SetActive(true);
                doorsControlImage.transform.GetChild(2).gameObject.SetActive(true);
                doorsControlImage.SetActive(true);
            }
            else
            {
                doorsControlImage.SetActive(true);
                doorsControlImage.transform.GetChild(0).gameObject.SetActive(true);
                // Control 0 stays hidden for the car at index 0, as Start also sets it.
                if (activeObjectIdx == 0)
                {
                    doorsControlImage.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            upWeeelsImage.SetActive(true);
        }
        else
        {
            // Cars that CanColor rejects lose the colour, door and wheel-height controls
            // altogether.
            colorsPane.SetActive(false);
            doorsControlImage.SetActive(false);
            upWeeelsImage.SetActive(false);
        }
        // Narrows the spotlight on every switch; the per-frame doLight steps then widen it back to
        // 75.
        lightSpot.spotAngle = 11f;
        lightSpot.intensity = 1f;

    }

    /// <summary>
    /// This is a substring test on the object name, so "Sport" also matches "SportL". A name
    /// accepted here that GetMaterialForCar does not resolve, such as Maz or PBR, is not repainted.
    /// </summary>
    public bool CanColor(string carName)
    {
        if (carName.Contains("Muscle") || carName.Contains("Maz") || carName.Contains("Lambo") || carName.Contains("PBR")
            || carName.Contains("Sport") || carName.Contains("Truck") || carName.Contains("Model_1") || carName.Contains("VAN"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // Shows the previous car.
    public void Previous() {
        // Steps back, skipping index 1, and wraps to the last car. Example with five cars: 2 goes
        // to 1 and is bumped to 0; 0 goes to -1 and wraps to 4. Unlike Next, this does not call
        // toggleHead.
        objects[activeObjectIdx].gameObject.SetActive(false);
        activeObjectIdx--;
        if (activeObjectIdx == 1)
        {
            activeObjectIdx--;
        }
        if (activeObjectIdx < 0)
        {
            activeObjectIdx = (objects.Length - 1);
        }
        objects[activeObjectIdx].gameObject.SetActive(true);
        activeObject = objects[activeObjectIdx];
        if (activeObject.transform.name.Contains("Truck") || activeObject.transform.name.Contains("VAN"))
        {
            if (!activeObject.transform.name.Contains("Truck")
                && !activeObject.transform.name.Contains("VAN"))
            {
                Camera.main.transform.localPosition = localCameraPosition;
            }
            else
            if (activeObject.transform.name.Contains("Truck"))
            {
                KGFUtility.SetLPX(Camera.main.transform, -7f);
                KGFUtility.SetLPY(Camera.main.transform, 4f);
                KGFUtility.SetLPZ(Camera.main.transform, 6f);
            }
            else
            if (activeObject.transform.name.Contains("VAN"))
            {
                KGFUtility.SetLPX(Camera.main.transform, -3.9f);
                KGFUtility.SetLPY(Camera.main.transform, 3f);
                KGFUtility.SetLPZ(Camera.main.transform, 2.4f);
            }

            hideUIGameObject.SetActive(false);
        }
        else
        {
            hideUIGameObject.SetActive(true);
            Camera.main.transform.localPosition = localCameraPosition;
        }

        if (CanColor(activeObject.transform.name))
        {

            carColor(PlayerPrefs.GetInt("car"));
            colorsPane.SetActive(true);
            if (activeObject.transform.name.Contains("Truck"))
            {
                doorsControlImage.transform.GetChild(0).gameObject.SetActive(false);
                doorsControlImage.transform.GetChild(1).gameObject.SetActive(true);
                doorsControlImage.transform.GetChild(2).gameObject.SetActive(true);
                doorsControlImage.SetActive(true);
            }
            else
            {
                doorsControlImage.SetActive(true);
                doorsControlImage.transform.GetChild(0).gameObject.SetActive(true);
                // Index 1 can be reached here through the wrap when Length - 1 is 1, as with two
                // cars, so control 0 is hidden for it as well as for index 0.
                if (activeObjectIdx == 0 || activeObjectIdx == 1)
                {
                    doorsControlImage.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            upWeeelsImage.SetActive(true);
        }
        else
        {
            colorsPane.SetActive(false);
            doorsControlImage.SetActive(false);
            upWeeelsImage.SetActive(false);
        }
        // Same spotlight reset as in Next, so doLight widens the beam again from angle 11.
        lightSpot.spotAngle = 11;
        lightSpot.intensity = 1;

    }

    /// <summary>
    /// Holds the camera position recorded in Start; it stays zero until Start runs.
    /// </summary>
    Vector3 localCameraPosition = Vector3.zero;

    /// <summary>
    /// Fades the level panel in only when its alpha is exactly 0; at any other alpha, including
    /// partway through a fade-in, it fades the panel out.
    /// </summary>
    public void StartGG()
    {
        if(levels.GetComponent<CanvasGroup>().alpha == 0)
        {
            Fade.In(levels, 1f);
        }
        else
        {
            Fade.Out(levels, 1f);
        }
    }

    /// <summary>
    /// Each Level method writes its level number (2 to 6 for Level1 to Level5) and the shown car
    /// index into static fields, which keep their values across the scene load, then loads build
    /// index 1 asynchronously.
    /// </summary>
    public void Level1()
    {
        LoadLevel.levelIndex = 2;
        RCC_Demo.selectedCarIndex = activeObjectIdx;
        SceneManager.LoadSceneAsync(1);
    }

    /// <summary>
    /// Same pattern with level index 3.
    /// </summary>
    public void Level2()
    {
        LoadLevel.levelIndex = 3;
        RCC_Demo.selectedCarIndex = activeObjectIdx;
        SceneManager.LoadSceneAsync(1);
    }
    /// <summary>
    /// Same pattern with level index 4.
    /// </summary>
    public void Level3()
    {
        LoadLevel.levelIndex = 4;
        RCC_Demo.selectedCarIndex = activeObjectIdx;
        SceneManager.LoadSceneAsync(1);
    }
    /// <summary>
    /// Same pattern with level index 5, loading build index 1 through Application.LoadLevelAsync.
    /// </summary>
    public void Level4()
    {
        LoadLevel.levelIndex = 5;
        RCC_Demo.selectedCarIndex = activeObjectIdx;
        Application.LoadLevelAsync(1);
    }
    /// <summary>
    /// Same pattern with level index 6, also through Application.LoadLevelAsync.
    /// </summary>
    public void Level5()
    {
        LoadLevel.levelIndex = 6;
        RCC_Demo.selectedCarIndex = activeObjectIdx;
        Application.LoadLevelAsync(1);
    }




    // Sets an active object to play on.
    void SetActiveObject(GameObject go) {

        // Activates and records the car; size takes the current cameraDistance. Other cars in
        // objects are not deactivated here.
        go.SetActive(true);
        activeObject = go;
        size = cameraDistance;
    }
}
