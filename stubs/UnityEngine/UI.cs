// Stand-in for the Unity engine's UI: Text, Image, Button and Toggle, with no drawing.
using UnityEngine.Events;

namespace UnityEngine.UI {

    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        string value = "";

        public string text {
            get { return value; }
            set {
                if (this.value == value) return;
                this.value = value;
                if (awoken && gameObject.activeInHierarchy && enabled) Host.ShowText(this);
            }
        }

        void OnEnable() {
            if (!string.IsNullOrEmpty(value)) Host.ShowText(this);
        }
    }

    public class Image : Graphic {
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Toggle : MonoBehaviour {
        bool on = true;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn {
            get { return on; }
            set {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent : UnityEvent<bool> { }
    }
}
