using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ListTests : SceneTest {
	[Fact]
	public void StartBuildsOneRowPerFlat () {
		var s = Scene ();
		var rows = s.list.targetTransform.GetComponentsInChildren<ApartmentListElement> ();
		Assert.Equal (new[] { "1 Garden Flat [64]", "2 Penthouse [121]" }, rows.Select (r => r.name));
		var texts = rows[1].GetComponentsInChildren<Text> ();
		Assert.Equal (new[] { " Penthouse", "121 m  " }, texts.Select (t => t.text));
		Assert.Equal (new[] { true, false }, rows.Select (r => r.GetComponentsInChildren<Button> ()[1].interactable));
		Assert.Equal (Vector3.one, rows[0].transform.localScale);
	}
}
