/*
 * Keeps one title at a time in the header. SetHeaderTitle clones a clicked title into the header
 * target, retires the previous copy and places the clone 20 units above the reference rect; each
 * physics step then eases it onto the reference and greys its text. Instance is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTitleToHeaderManager : MonoBehaviour {

	public RectTransform HeaderTarget;
	public RectTransform reference;
	public static ButtonTitleToHeaderManager Instance = null;
	ButtonTitleToHeaderBtn ActiveTitle;
	public float animSpeed = 0.01f;
	float animPosition = 1f;

	void Start () {
		Instance = this;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
			HeaderTarget.anchoredPosition = new Vector2(HeaderTarget.anchoredPosition.x, HeaderTarget.anchoredPosition.y); 
	}

	public void RemoveHeaderTitle(){
		if (ActiveTitle != null){
			ActiveTitle.rect.localRotation = reference.localRotation;
			ActiveTitle.rect.anchoredPosition = reference.anchoredPosition;
			ActiveTitle.rect.pivot = reference.pivot;
			ActiveTitle.SelfDestroy ();
			ActiveTitle = null;
		}
	}

	public void SetHeaderTitle (ButtonTitleToHeaderBtn newTitle) {
		
		// The clone is made before the old title is retired, so RemoveHeaderTitle acts only on the
		// previous copy.
		GameObject go = Instantiate (newTitle.gameObject, newTitle.gameObject.transform.position, Quaternion.identity);
		RemoveHeaderTitle ();

		ActiveTitle = go.GetComponent<ButtonTitleToHeaderBtn> ();
		ActiveTitle.rect.SetParent (HeaderTarget);
	
		if (ActiveTitle.button != null) {
			ActiveTitle.button.interactable = false;
			ActiveTitle.button.image.color = new Color (0f, 0f, 0f, 0f);
		}

		//RIPOSIZIONAMENTO PER LA TRANSIZIONE
		ActiveTitle.rect.anchoredPosition = reference.anchoredPosition - Vector2.up * -20;
		ActiveTitle.rect.localScale = reference.localScale;
		ActiveTitle.rect.anchorMin = reference.anchorMin;
		ActiveTitle.rect.anchorMax = reference.anchorMax;
		ActiveTitle.rect.sizeDelta = reference.sizeDelta;
		ActiveTitle.rect.anchoredPosition = new Vector2(reference.anchoredPosition.x, ActiveTitle.rect.anchoredPosition.y);

		animPosition = 0;

	}

	void FixedUpdate(){
		
		if (animPosition < 1f && (ActiveTitle != null)){
			// t grows each step and each lerp starts from the current value, so motion eases out;
			// at 0.01, t reaches 1 after about 100 steps.
			animPosition += animSpeed;
			ActiveTitle.rect.localRotation = Quaternion.Lerp (ActiveTitle.rect.localRotation, reference.localRotation, animPosition);
			ActiveTitle.rect.anchoredPosition = Vector2.Lerp (ActiveTitle.rect.anchoredPosition, reference.anchoredPosition, animPosition);
			ActiveTitle.rect.pivot = Vector2.Lerp (ActiveTitle.rect.pivot, reference.pivot, animPosition);
			ActiveTitle.title.color = Color.Lerp (Color.black, Color.grey, animPosition);
		}
	}
}
