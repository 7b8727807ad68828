// The host's part: builds in code the objects that the app's Unity scene would hold, with the values its
// inspector would hold. The start (Program.cs) and the tests use it.
using System;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Image = UnityEngine.UI.Image;

public class AppScene {
	public GameObject canvas, header;
	public PageManager pageManager;
	public Page listPage, detailsPage;
	public APListManager list;
	public ObjectLoader loader;
	public ImageTargetBehaviour target;
	public MarkerWebService marker;
	public Text reply;

	public static GameObject Make (string name, Transform parent) {
		var go = new GameObject (name);
		// With worldPositionStays false the new object keeps its local values as they are, so a
		// child starts at its parent's origin instead of having its local position recomputed.
		go.transform.SetParent (parent, false);
		return go;
	}

	public static T Add<T> (string name, Transform parent) where T : Component {
		return Make (name, parent).AddComponent<T> ();
	}

	/// <summary>The scene, loaded: its roots are built inactive and then activated, so Awake sees the inspector values.</summary>
	public static AppScene Build (string serviceUri, string secretKey) {
		var s = new AppScene ();
		// While a root is inactive, the refresh done by AddComponent sends no Awake to behaviours
		// under it. The fields set below are therefore in place before the SetActive(true) calls
		// at the end send Awake and OnEnable.
		var roots = new[] { new GameObject ("Canvas"), new GameObject ("AR"), new GameObject ("Services") };
		foreach (var root in roots)
			root.SetActive (false);
		s.canvas = roots[0];

		s.pageManager = Add<PageManager> ("PageManager", s.canvas.transform);
		s.header = Make ("Header", s.canvas.transform);
		var back = Add<PageBackBtn> ("BackButton", s.header.transform);
		back.gameObject.AddComponent<Image> ();
		back.button = back.GetComponent<Button> ();
		back.rect = back.GetComponent<RectTransform> ();
		back.rect.anchoredPosition = new Vector2 (40f, -40f);
		back.rect.sizeDelta = new Vector2 (80f, 80f);
		back.gameObject.SetActive (false);
		s.pageManager.backButtonReference = back;

		s.listPage = Add<Page> ("ApartmentList", s.canvas.transform);
		s.listPage.showBackButton = false;
		s.listPage.gameObject.SetActive (false);
		s.pageManager.gameObject.AddComponent<OnLoadOpenPage> ().loadThisPage = s.listPage;
		s.list = Add<APListManager> ("APListManager", s.listPage.transform);
		s.list.targetTransform = Make ("Rows", s.list.transform).transform;
		s.list.listElement = Row ();
		// Two rows that differ in every field: Garden Flat (2 rooms, 64.4, level 0, balcony, not
		// downloaded) and Penthouse (4 rooms, 120.6, level 6, no balcony, downloaded). Their
		// arModelName values match the model names registered under Models/ below.
		s.list.data = new[] {
			Flat ("1", "Garden Flat", 2, 64.4f, 0, true, "FlatGarden", false),
			Flat ("2", "Penthouse", 4, 120.6f, 6, false, "FlatPenthouse", true)
		};

		s.detailsPage = Add<Page> ("ApartmentDetails", s.canvas.transform);
		s.detailsPage.gameObject.SetActive (false);
		var d = s.detailsPage.transform;
		// Program prints these Text and Image fields only while the details page is open.
		s.list.apartmentDetails = s.detailsPage;
		s.list.devHackForName = Add<Text> ("Name", d);
		s.list.devHackForSize = Add<Text> ("Size", d);
		s.list.devHackForRooms = Add<Text> ("Rooms", d);
		s.list.devHackForLevel = Add<Text> ("Level", d);
		s.list.devHackForBalconyTerrace = Add<Text> ("BalconyTerrace", d);
		s.list.devHackForImage = Add<Image> ("Cover", d);
		s.list.devHackBigPic1 = Add<Image> ("BigPic1", d);
		s.list.devHackBigPic2 = Add<Image> ("BigPic2", d);
		s.list.openApartmentDetailsButton = Add<Button> ("OpenAR", d);
		s.list.openApartmentDetailsButton.gameObject.AddComponent<Image> ();
		s.reply = Add<Text> ("MarkerReply", s.canvas.transform);

		var camera = Make ("ARCamera", roots[1].transform);
		camera.AddComponent<VuforiaBehaviour> ();
		camera.AddComponent<ARSetups> ().focusMode = CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO;
		s.target = Add<ImageTargetBehaviour> ("ImageTarget", roots[1].transform);
		s.loader = Add<ObjectLoader> ("ObjectLoader", roots[1].transform);
		s.loader.gameObject.AddComponent<DefaultObject> ();
		var models = new[] { "FlatGarden", "FlatPenthouse" };
		// Set finds private fields by name through the base types and throws MissingFieldException
		// when none matches, so renaming one of these ObjectLoader or MarkerWebService fields
		// breaks Build.
		UnityHost.Set (s.loader, "imgTarget", s.target);
		UnityHost.Set (s.loader, "objects", models);
		UnityHost.Set (s.loader, "resourcesRoot", "Models/");
		// Each prefab is stored under "Models/" plus its name, the same text as resourcesRoot
		// followed by an entry of objects, e.g. "Models/FlatGarden".
		foreach (var model in models) {
			// Blank placeholder model: an object with a MeshRenderer.
			var prefab = UnityHost.Prefab (model);
			Add<MeshRenderer> ("Mesh", prefab.transform);
			UnityHost.AddResource ("Models/" + model, prefab);
		}

		Make ("GA", roots[2].transform).AddComponent<GAv3> ();
		s.marker = Add<MarkerWebService> ("MarkerWebService", roots[2].transform);
		UnityHost.Set (s.marker, "serviceUri", serviceUri);
		UnityHost.Set (s.marker, "secretKey", secretKey);
		// Each field gets its own event, and both write the reply text, so Program's wait loop
		// ends on success and on failure alike.
		foreach (var field in new[] { "onComplete", "onError" }) {
			var showReply = new MarkerWebService.ServiceEvent ();
			showReply.AddListener (r => s.reply.text = r);
			UnityHost.Set (s.marker, field, showReply);
		}

		// Activation goes Canvas, AR, Services, so Awake and OnEnable reach the page and list
		// behaviours before the AR and service ones.
		foreach (var root in roots)
			root.SetActive (true);
		return s;
	}

	// The list row prefab: its Button wired to ClickHandler, a Container with name, size, download and star.
	static ApartmentListElement Row () {
		// As a prefab the row sits outside the scene, so its behaviours get no messages; only
		// copies made by Instantiate become live.
		var row = UnityHost.Prefab ("ApartmentRow");
		var e = row.AddComponent<ApartmentListElement> ();
		UnityHost.Set (e, "m_animator", row.AddComponent<Animator> ());
		e.showBackButton = false;
		// The listener is added on the prefab, and Clone remaps it, so each copied row's button
		// calls its own element's ClickHandler.
		e.GetComponent<Button> ().onClick.AddListener (e.ClickHandler);
		var container = Make ("Container", row.transform).transform;
		// Program finds these children by the names name, size and download, so they must keep
		// them.
		Add<Text> ("name", container);
		Add<Text> ("size", container);
		foreach (var button in new[] { "download", "star" })
			Add<Button> (button, container).gameObject.AddComponent<Image> ();
		return e;
	}

	/// <summary>
	/// roomsAtString is the count with " rooms" appended, e.g. 2 gives "2 rooms"; the sprites are
	/// named after the flat, e.g. "Garden Flat cover".
	/// </summary>
	static ApartmentListElementData Flat (string id, string name, int rooms, float size, int level, bool balcony, string model, bool downloaded) {
		return new ApartmentListElementData {
			id = id, name = name, rooms = rooms, roomsAtString = rooms + " rooms", size = size, level = level,
			balconTerrace = balcony, arModelName = model, downloaded = downloaded,
			coverImage = new Sprite { name = name + " cover" },
			galleryImage = new[] { new Sprite { name = name + " plan" }, new Sprite { name = name + " view" } }
		};
	}
}
