/*
 * Keeps a stack of back buttons cloned from one template and maps the device back key (Escape)
 * onto the newest of them. AddBackButton clones the template under the same parent, copies its
 * layout, gives it the caller's click event plus a listener that drops it from the stack once
 * clicked, and then pushes it. Each frame Update checks Escape: if the stack has buttons it clicks
 * the newest one, otherwise the application quits. OpenPage and ClosePage just forward to the page
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PageManager : MonoBehaviour
{
    
    public static PageManager Instance;
    
    public PageBackBtn backButtonReference;
    private RectTransform backButtonRefRect;

    public ScreenOrientation defaultScreenOrientation = ScreenOrientation.Portrait;

    List<PageBackBtn> backbuttons = new List<PageBackBtn>();

    // Use this for initialization
    void Start () {
        Screen.orientation = defaultScreenOrientation;
        
        // Instance and the template rect are set only here, so nothing may call in before this
        // Start has run.
        Instance = this;
        backButtonRefRect = backButtonReference.gameObject.GetComponent<RectTransform>();
    }


    public PageBackBtn AddBackButton(Button.ButtonClickedEvent backButtonClick)
    {
        GameObject obj = Instantiate(backButtonReference.gameObject, backButtonReference.gameObject.transform.position,
           Quaternion.identity);
        obj.SetActive(true);
        obj.transform.SetParent(backButtonReference.transform.parent);
        PageBackBtn nuBtn = obj.GetComponent<PageBackBtn>();
        nuBtn.button.image.enabled = true;
        if (nuBtn.rect != null)
        {
            nuBtn.rect.localScale = backButtonRefRect.localScale;
            nuBtn.rect.anchorMin = backButtonRefRect.anchorMin;
            nuBtn.rect.anchorMax = backButtonRefRect.anchorMax;
            nuBtn.rect.sizeDelta = backButtonRefRect.sizeDelta;
            nuBtn.rect.localRotation = backButtonRefRect.localRotation;
            nuBtn.rect.anchoredPosition = backButtonRefRect.anchoredPosition;
            nuBtn.rect.pivot = backButtonRefRect.pivot;
        }
        UnityEngine.Events.UnityAction BackbuttonHandler = null;
        // The handler has to be declared first so the lambda can remove itself from the event;
        // clicking the button then pops it from the stack.
        BackbuttonHandler = (() => { nuBtn.button.onClick.RemoveListener(BackbuttonHandler); backbuttons.Remove(nuBtn); });

        // The caller's event object replaces onClick, so the removal listener is added to that
        // same object.
        nuBtn.button.onClick = backButtonClick;
        nuBtn.button.onClick.AddListener(BackbuttonHandler);
        backbuttons.Add(nuBtn);
        return nuBtn;
    }

    public void RemoveBackButton(PageBackBtn obj)
    {
        backbuttons.Remove(obj);
        obj.RemoveBackButton();
    }

    public void RemoveBackButtons()
    {
        // A copy is walked because RemoveBackButton shrinks backbuttons, and List.ForEach does not
        // allow changes to the list it is walking.
        new List<PageBackBtn>(backbuttons).ForEach(obj=>
        {
            RemoveBackButton(obj);
        });
    }

    public void Update()
    {
        androidBackButtonHandler();
    }

    void androidBackButtonHandler()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (backbuttons.Count > 0)
            {
                // The newest button wins. With A then B added, the first Escape clicks B and
                // leaves only A, the next clicks A, and the third quits.
                backbuttons[backbuttons.Count - 1].button.onClick.Invoke();

            }
            else
            {
                // Exit on back button
                Application.Quit();
            }
        }
    }

  

    public void OpenPage(Page page)
    {
        page.OpenPage();
    }

    public void ClosePage(Page page)
    {
        page.ClosePage();
    }
}
