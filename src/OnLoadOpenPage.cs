/*
 * Opens the assigned page, if any, a tenth of a second after Start.
 */
using UnityEngine;
using System.Collections;

public class OnLoadOpenPage : MonoBehaviour {

	public Page loadThisPage;
	IEnumerator Start(){
		yield return new WaitForSeconds (0.1f);
		
		if (loadThisPage != null)
			loadThisPage.OpenPage ();
	}
}
