using UnityEngine;

// The door script: each door swings open while the shared state is open, and shut when it is not.
public class CloseDoorC : MonoBehaviour {

    public static bool open = false;

    float openAngle = 70f;
    float degreesPerSecond = 90f;

    void Update() {
        Vector3 angles = transform.localEulerAngles;
        angles.y = Mathf.MoveTowards(angles.y, open ? openAngle : 0f, degreesPerSecond * Time.deltaTime);
        transform.localEulerAngles = angles;
    }
}
