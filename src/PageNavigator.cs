/*
 * Button helper that opens one page and closes another through PageManager.Instance, in that
 * order, when clicked. Either page may be null to skip that step, and closeParentPage makes it
 * close the nearest Page above this object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PageNavigator : MonoBehaviour {

    public Page open;
    public Page close;
    public bool closeParentPage = false;

	// Use this for initialization
	void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClickEvent);
        if(closeParentPage)
        {
            close = GetComponentInParent<Page>();
        }
	}



    void OnClickEvent()
    {
        if(open != null)
        {
            PageManager.Instance.OpenPage(open);
        }
        if (close != null)
        {
            PageManager.Instance.ClosePage(close);
        }
    }


}
