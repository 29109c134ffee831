// Stand-in for Colorful (Thomas Hourdel's image-effects asset): Glitch and AnalogTV as camera components that are only switched on and off, and draw nothing.
using UnityEngine;

namespace Colorful
{
    public class Glitch : MonoBehaviour
    {
    }

    public class AnalogTV : MonoBehaviour
    {
    }
}
