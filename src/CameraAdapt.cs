/*
 * Enlarges an orthographic camera's view on screens narrower than about 2:3 (width to height), and
 * offers aspect-ratio checks that other code can query.
 */
using UnityEngine;

public class CameraAdapt : MonoBehaviour {

    public const float threshold = 0.03f;

    public static bool NeedAdapt() {
        var need = false;
        var ratio = GetAspectRatio();

        // This local shadows the class constant, so the comparison uses 0.6366667.
        var threshold = 0.6366667f;

        if (ratio < threshold)
            need = true;

        return need;
    }

    public static bool NeedMove() {
        var need = false;
        var ratio = GetAspectRatio();

        var threshold = 0.5925f;

        if (ratio < threshold)
            need = true;

        return need;
    }

    public static float GetAspectRatio() {
        return ((float)Screen.width / (float)Screen.height);
    }

    void Awake() {
        if (NeedAdapt()) {
            var camera = GetComponent<Camera>();
            if (camera) {
                var ratio = GetAspectRatio();
                // Keeps the visible width equal to a 2:3 screen's; at ratio 0.5 the factor is
                // 2/1.5 ≈ 1.33.
                var factor = 2 / (3 * ratio);
                camera.orthographicSize *= factor;
            }
        }
    }

    // Update is called once per frame
    void Update () {
    }
}
