/*
 * Sets the linked label to a fixed tutorial caption at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformDependentButton : MonoBehaviour {

    public Text label;

    // Use this for initialization
    void Start()
    {
        label.text = "Tutorial";
    }
        
}
