using UnityEngine;

public class ToggleGameobject : MonoBehaviour {

    public bool startToggle = true;
	// Use this for initialization
	void Start () {
        if (startToggle)
        {
            // Start runs only on active objects, so this hides the object at startup.
            Toggle();
        }
    }

    public void Toggle()
    {
        // Checks activeSelf, so under an inactive parent the object's own flag still flips.
        if(gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
