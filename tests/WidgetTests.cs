/*
 * Each test adds a widget to a SceneTest scene and runs one frame with UnityHost.Frame so start-up
 * code applies. It then checks text, rect sizes, active flags, listener counts or the UnityHost
 * log.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : SceneTest {
	[Fact]
	public void TheCounterStaysWithinItsLimits () {
		var counter = Add<Counter> ();
		counter.ctxt = Add<Text> ();
		counter.num = 15;
		// The frame is expected to clamp 15 to 9. After that, 9 - 20 is held at 1 and 1 + 3 gives
		// 4.
		UnityHost.Frame ();
		Assert.Equal ("9", counter.ctxt.text);
		counter.AddToNum (-20);
		Assert.Equal ("1", counter.ctxt.text);
		counter.AddToNum (3);
		Assert.Equal ("4", counter.ctxt.text);
	}

	[Fact]
	public void TheRangeBarRunsFromTheLowerValueWithTheWidthOfTheDifference () {
		var bar = Add<DualSliderHelper> ();
		var rect = bar.GetComponent<RectTransform> ();
		rect.sizeDelta = new Vector2 (200f, 10f);
		rect.anchoredPosition = new Vector2 (10f, 0f);
		UnityHost.Frame ();
		bar.SetA (0.75f);
		bar.SetB (0.25f);
		// The lower value 0.25 of width 200 is 50, plus the start x of 10 gives 60. The width is
		// (0.75 - 0.25) * 200 = 100.
		Assert.Equal (new[] { 60f, 100f }, new[] { rect.anchoredPosition.x, rect.sizeDelta.x });
		bar.SetB (-1f);
		// A B of -1 is expected to act as 0, so x stays 10 and the width is 0.75 * 200 = 150.
		Assert.Equal (new[] { 10f, 150f }, new[] { rect.anchoredPosition.x, rect.sizeDelta.x });
	}

	[Fact]
	public void ANumberIsShownInTheFormat () {
		var text = Add<SetTextFloat> ();
		text.format = "F1";
		UnityHost.Frame ();
		text.SetValue (3.14f);
		Assert.Equal ("3.1", text.GetComponent<Text> ().text);
	}

	[Fact]
	public void AToggledObjectStartsHiddenAndFlips () {
		var toggle = Add<ToggleGameobject> ();
		UnityHost.Frame ();
		Assert.False (toggle.gameObject.activeSelf);
		toggle.Toggle ();
		Assert.True (toggle.gameObject.activeSelf);
		var closed = new GameObject ("Closed");
		closed.SetActive (false);
		// activeSelf reads the object's own flag, so the inactive parent does not mask the flip.
		toggle.transform.SetParent (closed.transform);
		toggle.Toggle ();
		Assert.False (toggle.gameObject.activeSelf);
	}

	[Fact]
	public void YesNoEventsFireEachTimeAndTheOneShotsOnce () {
		var handler = Add<BooleanEventHandler> ();
		var fired = new int[4];
		var events = new[] { handler.trueHandlers, handler.falseHandlers, handler.OneShotTrueHandlers, handler.OneShotFalseHandlers };
		for (int i = 0; i < 4; i++) {
			// Copying i gives each lambda its own index, because a for-loop variable is shared by
			// every closure.
			int n = i;
			events[i].AddListener (() => fired[n]++);
		}
		handler.BoolEventHandler (true);
		handler.BoolEventHandler (true);
		handler.BoolEventHandler (false);
		Assert.Equal (new[] { 2, 1, 1, 1 }, fired);
	}

	[Fact]
	public void AVideoPlaysFullScreenOnBlackUntilATouch () {
		Add<UnityFsVideoPlayer> ().StartVideo ("tour.mp4");
		Assert.Contains ("Handheld.PlayFullScreenMovie tour.mp4 RGBA(0.000, 0.000, 0.000, 1.000) CancelOnInput", UnityHost.log);
	}
}
