/*
 * Attaches no behaviour: both Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommunicationText : MonoBehaviour {

    void Start() {
    }

    void Update() {
    }
}
