// Stand-in for the bought vehicle physics pack, not the pack: only the members that Manager.cs
// calls, written from those calls.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public bool AIController;
    public bool lowBeamHeadLightsOn;
    public bool highBeamHeadLightsOn;
    public IndicatorsOn indicatorsOn;

    public enum IndicatorsOn
    {
        Off,
        All
    }
}

public class RCC_Demo : MonoBehaviour
{
    // The car that the level scene puts the player in.
    public static int selectedCarIndex;
}
