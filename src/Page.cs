/*
 * A UI page shown and hidden through an Animator's isOpen bool or, without one, by toggling its
 * GameObject. Opening fires the open events and can add a back button, clear the header title or
 * remove back buttons; closing removes its back button and fires OnClosePage, which child pages
 * may listen to.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(RectTransform))]
public class Page : MonoBehaviour {

	[Space(20)]
	public bool removeHeaderTitle;
	public bool removeAllBackButton;
	[Header("PAGE Properties\n-------------")]
	[Space(20)]
	public bool showBackButton = true;
	public bool backButtonCloseThisPage = true;
	[Space(20)]
	public bool closeThisPageIfParentIsClosed = true;
	[Space(20)]
	public bool isOpenAtStart;
	public const float IOS_TOP_CORRECTION = 0f;

	[SerializeField] Animator m_animator;

	[SerializeField]
	public Button.ButtonClickedEvent OnBackButton = new Button.ButtonClickedEvent();

	[SerializeField]
	public PageEvent m_OnOpenPage = new PageEvent ();
	[SerializeField]
	public PageEvent m_OnOpenPageAtFirstTime = new PageEvent ();
	[SerializeField]
	public PageEvent m_OnOpenPageAtAntherTime = new PageEvent ();
	[SerializeField]
	public PageEvent m_OnClosePage = new PageEvent ();

	[Serializable]
	public class PageEvent : UnityEvent {
	}
	PageBackBtn backButton;
	bool firstOnOpen = true;
	public bool m_isOpen;
	/// <summary>
	/// Reads the animator's isOpen when an animator exists, otherwise whether the object is active;
	/// m_isOpen only stores the requested state.
	/// </summary>
	public bool isOpen{
		get{
			if (m_animator != null) {
				return m_animator.GetBool ("isOpen");
			} else
				return gameObject.activeInHierarchy;
		}
	}

	void Awake(){
		SetAnimator ();

		if (backButtonCloseThisPage)
			OnBackButton.AddListener (ClosePage);

	}

	void Start(){
		if(closeThisPageIfParentIsClosed && transform.parent != null)
			ParentPageOnClose(transform);

		if (isOpenAtStart == true)
			OpenPage ();
	}

	//Ripristino lo stato del pannello
	void OnEnable(){
		if (m_animator != null)
			m_animator.SetBool("isOpen", m_isOpen);
	}

	public void OpenPage(){
		m_isOpen = true;

		//GA LOG
		GAv3.LogPage (name); 

		if (PageManager.Instance != null)
			Screen.orientation = PageManager.Instance.defaultScreenOrientation;


		gameObject.SetActive (true);
		SetAnimator ();
		if (m_animator != null)
			m_animator.SetBool ("isOpen", true);

		m_OnOpenPage.Invoke (); //Evento comune
		// firstOnOpen picks which of the two one-off events runs: the first open fires the
		// first-time event, every later open the other.
		if (firstOnOpen) {
			m_OnOpenPageAtFirstTime.Invoke (); //Evento dell'onOpenPage
			firstOnOpen = false;
		} else
			m_OnOpenPageAtAntherTime.Invoke ();

		if (showBackButton){
			backButton = PageManager.Instance.AddBackButton (OnBackButton);
			backButton.gameObject.name += " - " + name;
		}

		if (removeHeaderTitle && ButtonTitleToHeaderManager.Instance != null){
			ButtonTitleToHeaderManager.Instance.RemoveHeaderTitle ();
		}

		if (removeAllBackButton && PageManager.Instance != null)
			PageManager.Instance.RemoveBackButtons ();
	}
		
	public void ClosePage(){
		m_isOpen = false;

		// m_isOpen is cleared first, and an already closed page returns before its close event, so
		// cascades to child pages fire once.
		if (!isOpen)
			return;

		// A back button that was itself clicked is already destroying itself, flagged by
		// underDestroy, so it is not removed again.
		if (backButton != null && backButton.underDestroy == false && PageManager.Instance != null){
			PageManager.Instance.RemoveBackButton (backButton);
		}

		if (m_animator != null)
			m_animator.SetBool ("isOpen", false);
		else
			gameObject.SetActive (false);

		if (PageManager.Instance != null)
			Screen.orientation = PageManager.Instance.defaultScreenOrientation;

		m_OnClosePage.Invoke ();
	}


	#region PRIVATE METHODS

	//Chiamato con un animation Event
	public void AnimHelperSetActiveFalse(){
		// Runs only while the animator still says closed, so reopening during the close animation
		// keeps the page active.
		if (m_animator != null && !m_animator.GetBool ("isOpen"))
			gameObject.SetActive (false);
	}
		
	void SetAnimator(){
		if(m_animator == null)
			m_animator = GetComponent<Animator> ();
	}

	//Se esiste il parent ripristino il folder di appartenenza
	void ParentPageOnClose(Transform target){
		// Climbs ancestors until one has a Page, checking the root last; in Root > A(Page) > Panel
		// > B, page B closes with A.
		Page parentPage = target.parent.GetComponent<Page> ();
		if (parentPage != null){
			parentPage.m_OnClosePage.AddListener (ClosePage);
		}else if (target.parent != target.root)
			ParentPageOnClose (target.parent);
	}

	#endregion
}
