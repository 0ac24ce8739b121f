using UnityEngine;
using UnityEngine.UI;

public class SocialMenu : MonoBehaviour {

    public Text title;

	// Use this for initialization
	void Start () {
		// The title is always "Google Play", replacing any scene text.
		title.text = "Google Play";
	}
	
}
