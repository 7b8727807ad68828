/*
 * Writes a float into the sibling Text using the format string. With "F0", 3.6 shows as "4".
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SetTextFloat : MonoBehaviour {

	Text my_txt;
    public string format = "F0";
	// Use this for initialization
	void Start () {
		my_txt = GetComponent<Text>();
	}
	
	public void SetValue(float value)
    {
	    my_txt.text = value.ToString(format);
    }

    
}
