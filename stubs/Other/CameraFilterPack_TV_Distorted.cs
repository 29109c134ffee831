// Stand-in for CameraFilterPack_TV_Distorted (Camera Filter Pack asset; the game ships the pack's other filters but not this one): a camera component that is only switched on and off, and draws nothing.
using UnityEngine;

public class CameraFilterPack_TV_Distorted : MonoBehaviour
{
}
