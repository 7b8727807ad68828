/*
 * Checks the apartment list: the rows built from the list data at start and their refresh. It also
 * covers opening a row with the delayed filling of the details page, the model button of a flat
 * that is not downloaded, and loading the chosen flat's model. Each test starts from Scene(), taps
 * through SceneTest.Tap and waits with UnityHost time. The assembly attribute turns off xUnit's
 * parallel runs for every test class in the assembly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ListTests : SceneTest {
	/// <summary>
	/// Looks the rows up afresh on each call, so a refresh shows in a new call but not in an array
	/// taken earlier.
	/// </summary>
	static ApartmentListElement[] Rows (AppScene s) { return s.list.targetTransform.GetComponentsInChildren<ApartmentListElement> (); }

	[Fact]
	public void StartBuildsOneRowPerFlatAndARefreshReplacesThem () {
		var s = Scene ();
		var rows = Rows (s);
		// Row names join the number, the flat's name and its size in brackets. The second row's
		// two texts read " Penthouse" and "121 m  ", spaces included.
		Assert.Equal (new[] { "1 Garden Flat [64]", "2 Penthouse [121]" }, rows.Select (r => r.name));
		Assert.Equal (new[] { " Penthouse", "121 m  " }, rows[1].GetComponentsInChildren<Text> ().Select (t => t.text));
		// The second button in each row is expected to be interactable for the garden flat and not
		// for the penthouse.
		Assert.Equal (new[] { true, false }, rows.Select (r => r.GetComponentsInChildren<Button> ()[1].interactable));
		Assert.Equal (Vector3.one, rows[0].transform.localScale);

		s.list.RefreshEelentsList ();
		UnityHost.Frame ();
		// After a frame the old row is destroyed, which a UnityEngine.Object tests as false, and
		// two new rows have replaced it.
		Assert.False (rows[0]);
		Assert.Equal (2, Rows (s).Length);
	}

	[Fact]
	public void TappingARowClosesTheOthersAndFillsTheDetailsLater () {
		var s = Scene ();
		var rows = Rows (s);
		// Tapping the penthouse row and waiting 0.3 s fills the detail texts, the cover image and
		// the model button, and opens both the row and the details page.
		Tap (rows[1]);
		UnityHost.Run (0.3f);
		var l = s.list;
		Assert.Equal (new[] { "Penthouse", "121 m2", "4 rooms", "6", "No" },
			new[] { l.devHackForName, l.devHackForSize, l.devHackForRooms, l.devHackForLevel, l.devHackForBalconyTerrace }.Select (t => t.text));
		Assert.Same (l.data[1].coverImage, l.devHackForImage.sprite);
		Assert.True (l.openApartmentDetailsButton.interactable);
		Assert.True (rows[1].isOpen && s.detailsPage.isOpen);

		// Tapping the other row closes the open row and the page within a frame, but the texts
		// keep the penthouse until the 0.3 s delay passes.
		Tap (rows[0]);
		UnityHost.Frame ();
		Assert.False (rows[1].isOpen || s.detailsPage.isOpen);
		Assert.Equal ("Penthouse", l.devHackForName.text);
		UnityHost.Run (0.3f);
		Assert.Equal ("Garden Flat", l.devHackForName.text);
		Assert.True (rows[0].isOpen && s.detailsPage.isOpen);
	}

	[Fact]
	public void AFlatNotDownloadedCannotLoadItsModelAndItsOpenRowIgnoresTaps () {
		var s = Scene ();
		// The garden flat is not downloaded, so its model button stays disabled, and a second tap
		// on the open row is expected to leave the page open.
		Tap (Rows (s)[0]);
		UnityHost.Run (0.3f);
		Assert.False (s.list.openApartmentDetailsButton.interactable);
		Tap (Rows (s)[0]);
		UnityHost.Frame ();
		Assert.True (s.detailsPage.isOpen);
	}

	[Fact]
	public void TheDetailsButtonLoadsOnlyTheChosenFlatsModel () {
		var s = Scene ();
		var rows = Rows (s);
		Tap (rows[0]);
		UnityHost.Run (0.3f);
		Tap (rows[1]);
		UnityHost.Run (0.3f);
		// Both rows were opened in turn before the log was cleared, so a single load line shows
		// that the button loads only the flat opened last.
		UnityHost.log.Clear ();
		Tap (s.list.openApartmentDetailsButton);
		UnityHost.Run (0.5f);
		Assert.StartsWith ("> Load Obj: FlatPenthouse ", Assert.Single (Logged ("> Load Obj")));
		Assert.Equal ("FlatPenthouse(Clone)", s.target.GetComponentInChildren<MeshRenderer> ().transform.parent.name);
		// The first two gallery images fill the two large pictures.
		Assert.Equal (new[] { s.list.data[1].galleryImage[0], s.list.data[1].galleryImage[1] },
			new[] { s.list.devHackBigPic1.sprite, s.list.devHackBigPic2.sprite });
	}
}
