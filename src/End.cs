/*
 * Marker component; a Pulse touching it breaks the combo and returns.
 */
using UnityEngine;

public class End : MonoBehaviour {
}
