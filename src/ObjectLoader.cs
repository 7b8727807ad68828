/*
 * Loads prefabs by name from Resources onto a Vuforia image target, one at a time. An index into
 * the objects list selects the name. The load coroutine waits briefly, destroys the current
 * object, loads the prefab asynchronously and parents the instance to the target, hiding its
 * meshes when the marker is not seen. The first instance is also kept in a static field.
 */
using UnityEngine;
using Vuforia;
using System.Collections;
using System;

public class ObjectLoader : MonoBehaviour {

	public static ObjectLoader instance;

	[SerializeField]
	private ImageTargetBehaviour imgTarget;
	[SerializeField]
	private string[] objects;
	[SerializeField]
	private string   resourcesRoot = string.Empty;

	private int objectIndex = -1;

	GameObject loadedObject;
	GameObject resourceTmp;

	public void StepObject(int stepBy){
		this.LoadObject (objectIndex + stepBy);
	}

	void Start () {
		if (instance == null) {
			instance = this;
		}
	}

	public void LoadObject (int newObjectIndex) {
		// Stepping past either end clamps to the first or last entry, which then matches the
		// current index and is ignored.
		newObjectIndex = Mathf.Clamp (newObjectIndex, 0, objects.Length - 1);
		if (newObjectIndex == objectIndex)
			return;

		objectIndex = newObjectIndex;
		LoadObjectByName (objects [objectIndex]);
	}

	public void LoadObjectByName(string objName){
		StopAllCoroutines ();
		StartCoroutine (LoadObjectCo (objName));
	}

	IEnumerator LoadObjectCo(string objName){
		Debug.Log ("> Load Obj: " + objName + " " + Time.realtimeSinceStartup);
		// Each call stops the previous call's coroutine, so only the latest object is instantiated.
		yield return new WaitForSeconds (0.1f);

		// The index is re-derived from the name so a direct LoadObjectByName keeps StepObject in
		// step; a name not in the list gives -1.
		objectIndex = Array.FindIndex (objects, s => s==objName);

		DestroyLoadedObject ();

		var resourceUri = resourcesRoot + objName;
		ResourceRequest loader = Resources.LoadAsync<GameObject> (resourceUri);

		while (!loader.isDone) {
			yield return new WaitForSeconds (0.333f);
		}

		resourceTmp = loader.asset as GameObject;
		loadedObject = GameObject.Instantiate (resourceTmp);

		loadedObject.transform.SetParent (imgTarget.transform);

		// If the marker is not detected or tracked at this moment, the new object starts with its
		// mesh renderers off.
		if (!ScanMarkerStatus ()) {
			var meshRenderers = loadedObject.GetComponentsInChildren<MeshRenderer> ();
			foreach (var meshRenderer in meshRenderers) {
				meshRenderer.enabled = false;
			}
		}

		Resources.UnloadUnusedAssets ();
		Debug.Log ("Loaded Obj: " + objName + " " + Time.realtimeSinceStartup);
	}

	bool ScanMarkerStatus ()
	{
		return (imgTarget.CurrentStatus == TrackableBehaviour.Status.TRACKED
			|| imgTarget.CurrentStatus == TrackableBehaviour.Status.EXTENDED_TRACKED
			|| imgTarget.CurrentStatus == TrackableBehaviour.Status.DETECTED);
	}

	public void DestroyLoadedObject () {
		if (loadedObject != null) {
			// DestroyImmediate removes the old object at once, so the UnloadUnusedAssets call that
			// follows no longer sees it referencing its assets.
			DestroyImmediate (loadedObject);
			loadedObject = null;
		}
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	void OnDisable () {
		StopAllCoroutines ();
	}

}
