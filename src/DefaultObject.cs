/*
 * At scene start, loads the configured object index through the sibling ObjectLoader.
 */
using UnityEngine;
using Vuforia;


[RequireComponent (typeof (ObjectLoader))]
public class DefaultObject : MonoBehaviour {

	public int defaultObjectID;

	void Start () {
		GetComponent<ObjectLoader>().LoadObject(defaultObjectID);
	}

}
