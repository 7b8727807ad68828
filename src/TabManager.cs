/*
 * Runs a tab bar where each TabElement pairs a button with a page. A click closes every open page,
 * re-enables all buttons, then opens its own page and disables its button, so the active tab
 * cannot be clicked again. VirtualClickIcon triggers the same path from code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TabElement
{
    public string name;
    [SerializeField]
    public Button button;
    [SerializeField]
    public Page page;
}

[ExecuteInEditMode]
public class TabManager : MonoBehaviour {

    [SerializeField]
    public TabElement[] tabElements;
    

    // Use this for initialization
    void Start () {
        DoThisOnElements(te =>
        {
            te.button.onClick.AddListener(() =>
            {
                // Closing and re-enabling must come first, because that pass re-enables this
                // button too and the next line then disables it.
                CloseOpenedPages();
                te.page.OpenPage();
                te.button.interactable = false;
            });
        });
	}

    private void CloseOpenedPages()
    {
        DoThisOnElements(te =>
        {
            if(te.page.isOpen)
            {
                te.page.ClosePage();
            }
            te.button.interactable = true;
        });
    }
    private void DoThisOnElements(System.Action<TabElement> doThis)
    {
        if(tabElements != null && tabElements.Length > 0)
        {
            foreach(TabElement te in tabElements)
            {
                // Entries that lack a button or a page are skipped everywhere, so they never act
                // as tabs.
                if(te.button != null && te.page != null)
                {
                    doThis(te);
                }
            }
        }
    }

    public void VirtualClickIcon(Button icon)
    {
        DoThisOnElements(te =>
        {
            if (te.button == icon)
            {
                te.button.onClick.Invoke();
            }
        });
    }






}
