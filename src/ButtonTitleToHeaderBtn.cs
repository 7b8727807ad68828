/*
 * Makes a UI title copyable into the header: clicking its button hands it to the header manager,
 * and a copy the manager retires fades its text and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTitleToHeaderBtn : MonoBehaviour {

	public Text title;
	public RectTransform rect;
	public Button button;
	float animSpeed;
	public bool addClickEventToButton = true;

	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform> ();
		title = GetComponentInChildren<Text> ();
		button = GetComponent<Button> ();

		if (button != null && addClickEventToButton)
			button.onClick.AddListener (SetThisTitleToHeader);
		
	}

	public void SetThisTitleToHeader(){
		ButtonTitleToHeaderManager.Instance.SetHeaderTitle (this);
	}

	public void SelfDestroy(){
		// Non-zero speed starts the fade: at the default 0.01, an opaque title loses 0.02 alpha
		// per physics step and is destroyed after about 50.
		animSpeed = ButtonTitleToHeaderManager.Instance.animSpeed * 2;
	}

	void FixedUpdate(){
		if (animSpeed != 0){
			Color c = title.color;
			float alpha = c.a - animSpeed;
			if (alpha > 0)
				title.color = new Color(c.r, c.g, c.b, alpha);
			else
				Destroy (gameObject);
		}
	}
}
