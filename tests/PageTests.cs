/*
 * Checks the Page component and the UI that drives it: opening and closing with their events, back
 * buttons added under the header, and the Escape key. It also covers nested pages, closing through
 * an Animator, navigators, the list page's delayed opening, tabs and a title that moves into the
 * header. Pages are added under the scene's canvas and taps go through SceneTest.Tap. Escape is
 * pressed through UnityHost.PressKey and takes effect on the next frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PageTests : SceneTest {
	/// <summary>
	/// Back buttons are the PageBackBtn components under the header.
	/// </summary>
	static PageBackBtn[] BackButtons (AppScene s) { return s.header.GetComponentsInChildren<PageBackBtn> (); }

	[Fact]
	public void OpeningAPageAddsABackButtonThatClosesIt () {
		var s = Scene ();
		var page = Add<Page> ("Settings", s.canvas.transform);
		int first = 0, other = 0, closed = 0;
		page.m_OnOpenPageAtFirstTime.AddListener (() => first++);
		page.m_OnOpenPageAtAntherTime.AddListener (() => other++);
		page.m_OnClosePage.AddListener (() => closed++);
		UnityHost.Frame ();
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Opening a page is expected to force portrait, log the page to analytics and add one back
		// button, named after the page and placed at (40, -40).
		page.OpenPage ();
		Assert.Equal (ScreenOrientation.Portrait, Screen.orientation);
		Assert.Contains ("GA screen: Settings", UnityHost.log);
		var back = Assert.Single (BackButtons (s));
		Assert.Equal ("BackButton(Clone) - Settings", back.name);
		Assert.Equal (new Vector2 (40f, -40f), back.rect.anchoredPosition);
		UnityHost.Frame ();
		// Tapping the back button closes the page and removes the button.
		Tap (back);
		UnityHost.Frame ();
		Assert.False (page.isOpen);
		Assert.Empty (BackButtons (s));

		page.OpenPage ();
		UnityHost.Frame ();
		// The Escape key closes the open page the same way, and because a back button was present
		// the app does not quit.
		UnityHost.PressKey (KeyCode.Escape);
		UnityHost.Frame ();
		Assert.False (page.isOpen);
		Assert.Empty (BackButtons (s));
		// Across the two openings the first-time and other-time events each fire once, while the
		// two closes fire the close event twice.
		Assert.Equal (new[] { 1, 1, 2 }, new[] { first, other, closed });
		Assert.Empty (Logged ("Application.Quit"));
	}

	[Fact]
	public void ClosingAParentClosesItsChildrenAndTheBackKeyQuitsWithoutButtons () {
		var s = Scene ();
		var parent = Add<Page> ("Parent", s.canvas.transform);
		var child = Add<Page> ("Child", Add<RectTransform> ("Group", parent.transform));
		// Neither page adds back buttons, so the only one later comes from the list page.
		parent.showBackButton = child.showBackButton = false;
		var home = Add<Page> ("Home", s.canvas.transform);
		home.isOpenAtStart = home.removeAllBackButton = true;
		home.gameObject.SetActive (false);
		UnityHost.Frame ();
		child.OpenPage ();
		// Closing the parent also closes the child opened inside its group.
		parent.ClosePage ();
		Assert.False (child.isOpen);

		s.listPage.showBackButton = true;
		s.listPage.OpenPage ();
		Assert.Single (BackButtons (s));
		// Once active, Home opens at start and removes every back button, so Escape finds none and
		// quits, which is logged once.
		home.gameObject.SetActive (true);
		UnityHost.Frame ();
		Assert.True (home.isOpen);
		Assert.Empty (BackButtons (s));
		UnityHost.PressKey (KeyCode.Escape);
		UnityHost.Frame ();
		Assert.Single (Logged ("Application.Quit"));
	}

	[Fact]
	public void APageWithAnAnimatorClosesWhenItsCloseAnimationEnds () {
		var s = Scene ();
		var page = Add<Page> ("Animated", s.canvas.transform);
		page.gameObject.AddComponent<Animator> ();
		page.showBackButton = false;
		// With an Animator, closing clears isOpen but leaves the object active for the close
		// animation to finish.
		page.OpenPage ();
		page.ClosePage ();
		Assert.False (page.isOpen);
		Assert.True (page.gameObject.activeSelf);
		page.OpenPage ();
		// The animation's end hook does nothing while the page is open and deactivates the page
		// once it is closed.
		page.AnimHelperSetActiveFalse ();
		Assert.True (page.isOpen && page.gameObject.activeSelf);
		page.ClosePage ();
		page.AnimHelperSetActiveFalse ();
		Assert.False (page.gameObject.activeSelf);
		// Setting m_isOpen directly and then activating the object reads as open.
		page.m_isOpen = true;
		page.gameObject.SetActive (true);
		Assert.True (page.isOpen);
	}

	[Fact]
	public void ANavigatorOpensItsPageAndClosesTheOneItSitsIn () {
		var s = Scene ();
		var target = Add<Page> ("Target", s.canvas.transform);
		target.showBackButton = false;
		target.gameObject.SetActive (false);
		// The navigator sits inside the list page, which is the page it closes.
		var navigator = Add<PageNavigator> ("Next", s.listPage.transform);
		navigator.open = target;
		navigator.closeParentPage = true;
		UnityHost.Frame ();
		Tap (navigator);
		Assert.True (target.isOpen);
		Assert.False (s.listPage.isOpen);
	}

	[Fact]
	public void TheListPageOpensATenthOfASecondAfterStart () {
		// Built without the half second that Scene runs, so the list page is still closed at 0.06
		// s and open by 0.14 s.
		var s = AppScene.Build (null, "s");
		UnityHost.Run (0.06f);
		Assert.False (s.listPage.isOpen);
		UnityHost.Run (0.08f);
		Assert.True (s.listPage.isOpen);
	}

	[Fact]
	public void ATabOpensItsPageAndDisablesOnlyItsButton () {
		var s = Scene ();
		var tabs = Add<TabManager> ("Tabs", s.canvas.transform);
		// Each of the two tabs is a button under the tab manager plus a page under the canvas.
		tabs.tabElements = Enumerable.Range (0, 2).Select (i => new TabElement {
			button = Add<Button> ("Tab" + i, tabs.transform), page = Add<Page> ("TabPage" + i, s.canvas.transform)
		}).ToArray ();
		foreach (var t in tabs.tabElements)
			t.page.showBackButton = false;
		UnityHost.Frame ();
		var (a, b) = (tabs.tabElements[0], tabs.tabElements[1]);
		Tap (b.button);
		// Tapping tab b opens its page, closes a's page and disables only b's button, and
		// VirtualClickIcon on a does the reverse.
		Assert.Equal (new[] { false, true, true, false }, new[] { a.page.isOpen, b.page.isOpen, a.button.interactable, b.button.interactable });
		tabs.VirtualClickIcon (a.button);
		Assert.Equal (new[] { true, false, false, true }, new[] { a.page.isOpen, b.page.isOpen, a.button.interactable, b.button.interactable });
	}

	[Fact]
	public void ATappedTitleMovesIntoTheHeaderAndTheOldOneFadesOut () {
		var manager = Add<ButtonTitleToHeaderManager> ("Header");
		manager.HeaderTarget = Add<RectTransform> ("HeaderTarget");
		manager.reference = Add<RectTransform> ("Reference");
		// The copied title is expected to land at this anchored position, (0, 300).
		manager.reference.anchoredPosition = new Vector2 (0f, 300f);
		var titles = Enumerable.Range (0, 2).Select (i => {
			var title = Add<ButtonTitleToHeaderBtn> ("Title" + i);
			// Each title has a Button whose image is set explicitly, plus a Text label.
			title.gameObject.AddComponent<Button> ().image = title.gameObject.AddComponent<Image> ();
			Add<Text> ("Label", title.transform).text = "Title " + i;
			return title;
		}).ToArray ();
		UnityHost.Frame ();
		Tap (titles[0]);
		UnityHost.Run (2.2f);
		// After 2.2 s a single copy of the first title sits under HeaderTarget at the reference
		// position, not interactable, with a transparent image and the first title's label.
		var copy = Assert.Single (manager.HeaderTarget.GetComponentsInChildren<ButtonTitleToHeaderBtn> ());
		Assert.Equal (new Vector2 (0f, 300f), copy.rect.anchoredPosition);
		Assert.Equal (new[] { false, true }, new[] { copy.button.interactable, copy.button.image.color.a == 0f });
		Assert.Equal ("Title 0", copy.title.text);

		// Tapping the second title replaces the first within 1.2 s, leaving one text, and
		// RemoveHeaderTitle empties the header within the same time.
		Tap (titles[1]);
		UnityHost.Run (1.2f);
		Assert.Equal ("Title 1", Assert.Single (manager.HeaderTarget.GetComponentsInChildren<Text> ()).text);
		manager.RemoveHeaderTitle ();
		UnityHost.Run (1.2f);
		Assert.Empty (manager.HeaderTarget.GetComponentsInChildren<Text> ());
	}
}
