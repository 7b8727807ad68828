/*
 * Builds a list UI from an array of apartment records. On start, the first instance claims the
 * static singleton. The manager then destroys the list elements found under itself and clones the
 * template element once per record under targetTransform, giving each clone its record. The cached
 * elements array is what bulk actions, such as closing every open element, walk over, so it is
 * re-read after each rebuild.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class ApartmentListElementData {
	public string id;
	public string name;
	public int rooms;
	public string roomsAtString;
	public float size;
	public int level;
	public bool balconTerrace;
	[TextArea]
	public string description;
	public Sprite coverImage;
	public Sprite[] galleryImage;
	public Material[] panoramaMaterials;
	public GameObject panoramaMap;
	public string sunVideo;
	public string arModelName;
	public bool downloaded;
}

public class APListManager : MonoBehaviour {

	[Header("Reference Element settings")]
	public ApartmentListElement listElement;
	public Transform targetTransform;

	// details page settings
	[Space(20f)]
	public Page apartmentDetails;

	public Text devHackForName;
	public Text devHackForSize;
	public Text devHackForRooms;
	public Text devHackForLevel;
	public Text devHackForBalconyTerrace;
	public Image devHackForImage;
	public Image devHackBigPic1;
	public Image devHackBigPic2;

	public Button openApartmentDetailsButton;

	[Header("Apartments Data")]
	public ApartmentListElementData[] data;

	private ApartmentListElement[] elements;
	public static APListManager instance;

	void Start(){
		if (instance == null)
			instance = this;
		
		RefreshEelentsList ();
	}

	/// <summary>
	/// The first lookup collects the old elements to destroy; the second refreshes the cache that
	/// DoThisOnElements iterates.
	/// </summary>
	public void RefreshEelentsList() {
		// remember all Elements
		elements = GetComponentsInChildren<ApartmentListElement> ();

		DestroyAPElements ();
		AddAPElements ();

		// remember all Elements
		elements = GetComponentsInChildren<ApartmentListElement> ();
	}

	void DestroyAPElements() {
		foreach (var element in elements) {
			Destroy (element.gameObject);
		}
	}

	void AddAPElements() {
		foreach (var d in data) {
			// SetParent keeps the world transform by default, so the clone's local scale and
			// rotation are reset to identity afterwards.
			GameObject g = Instantiate (listElement.gameObject);
			g.transform.SetParent (targetTransform);
			g.transform.localScale = Vector3.one;
			g.transform.localRotation = Quaternion.identity;

			ApartmentListElement e = g.GetComponent<ApartmentListElement> ();
			e.data = d;

		}
	}

	/// <summary>
	/// Static entry point for callers without a reference; does nothing until an instance has run
	/// Start.
	/// </summary>
	public static void s_CloseAllElements(){
		if(APListManager.instance != null) {
			APListManager.instance.CloseAllElements();
		}
	}

	public void CloseAllElements(){
		DoThisOnElements (delegate (ApartmentListElement ape) {
			if(ape.isOpen)
				ape.ClosePage();
		});
	}

	/// <summary>
	/// Null entries are skipped because destroyed Unity objects compare equal to null, and the
	/// cache may still hold them.
	/// </summary>
	void DoThisOnElements (Action<ApartmentListElement> doThis) {
		if (elements != null && elements.Length > 0) {
			foreach (ApartmentListElement u in elements) {
				if (u != null) {
					doThis (u);
				}
			}
		}
	}

}
