/*
 * Keeps an integer clamped to min..max and shows it in a Text; with the defaults, 9 plus 1 stays
 * 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour {

	public Text ctxt;
	public int num = 0;
	public int max = 9;
	public int min = 1;

	void Start () {
		num = Mathf.Clamp(num, min, max);
		SetValue ();
	}
	
	public void AddToNum (int v) {
		num = Mathf.Clamp(num + v, min, max);
		SetValue ();
	}

	void SetValue (){
		ctxt.text = num.ToString();
	}
}
