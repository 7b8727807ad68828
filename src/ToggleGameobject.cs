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
        // Checks activeInHierarchy, so under an inactive parent this calls SetActive(true) again.
        if(gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
