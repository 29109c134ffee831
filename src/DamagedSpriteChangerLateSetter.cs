/*
 * Empty behaviour flagged to run in edit mode; it holds no state or logic.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DamagedSpriteChangerLateSetter : MonoBehaviour
{
}
