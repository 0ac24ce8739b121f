// Stand-in for the camera image effects CC_AnalogTV and CC_FastVignette: components whose enabled
// state is the effect being on or off; nothing is drawn.
using UnityEngine;

public class CC_AnalogTV : MonoBehaviour { }

public class CC_FastVignette : MonoBehaviour { }
