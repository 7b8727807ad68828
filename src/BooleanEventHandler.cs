/*
 * Routes a bool to one of two persistent UnityEvents, plus a one-shot event per value. After its
 * first invocation, the one-shot event is replaced by a new empty event, which drops its
 * listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class BooleanEventHandler : MonoBehaviour {

	public UnityEvent trueHandlers;
	public UnityEvent falseHandlers;

	[Space(20f)]
	[Header("OneShot Events")]
	public UnityEvent OneShotTrueHandlers;
	public UnityEvent OneShotFalseHandlers;

	public void BoolEventHandler(bool value){
		if (value) {
			if(trueHandlers != null)
				trueHandlers.Invoke();
		
			if (OneShotTrueHandlers != null) {
				OneShotTrueHandlers.Invoke ();
				OneShotTrueHandlers = new UnityEvent ();
			}
		} else {
			if(falseHandlers != null)
				falseHandlers.Invoke();

			if (OneShotFalseHandlers != null) {
				OneShotFalseHandlers.Invoke ();
				OneShotFalseHandlers = new UnityEvent ();
			}
		}
	}
}
