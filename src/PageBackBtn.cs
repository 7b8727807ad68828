/*
 * Back button that destroys itself when clicked, setting underDestroy first so Page.ClosePage does
 * not ask PageManager to remove it again.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Button))]
public class PageBackBtn : MonoBehaviour {

	public Button button;
	public RectTransform rect;

	public bool underDestroy;
	
	void Start () {
		button = GetComponent<Button> ();
		rect = GetComponent<RectTransform> ();
		button.onClick.AddListener(RemoveBackButton);
	}

	
	public void RemoveBackButton(){
			underDestroy = true;
			button.onClick.RemoveListener (RemoveBackButton);
			Destroy (gameObject);
	}
}
