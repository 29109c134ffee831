// Stand-in for UnityStandardAssets.ImageEffects (Unity Standard Assets camera effects): Grayscale, NoiseAndScratches and ColorCorrectionCurves as components that keep their settings and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
    }

    public class NoiseAndScratches : MonoBehaviour
    {
    }

    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1.0f;
    }
}
