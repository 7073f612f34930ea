using UnityEngine;

// Fades a panel's CanvasGroup in or out, evenly over a number of seconds, from where it stands.
public class Fade : MonoBehaviour {

    float target;
    float speed;

    public static void In(GameObject go, float seconds) {
        Begin(go, 1f, seconds);
    }

    public static void Out(GameObject go, float seconds) {
        Begin(go, 0f, seconds);
    }

    // A new fade on the same panel takes over from the one before.
    static void Begin(GameObject go, float alpha, float seconds) {
        Fade fade = go.GetComponent<Fade>();
        if (fade == null)
        {
            fade = go.AddComponent<Fade>();
        }
        fade.target = alpha;
        fade.speed = Mathf.Abs(alpha - go.GetComponent<CanvasGroup>().alpha) / seconds;
    }

    void Update() {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = Mathf.MoveTowards(group.alpha, target, speed * Time.deltaTime);
    }
}
