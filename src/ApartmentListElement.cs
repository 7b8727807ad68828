/*
 * A list entry that writes an apartment record into its child texts and, when clicked while
 * closed, fills the shared detail panel held by APListManager and opens it. Assigning data runs
 * RefreshData, which finds named children under "Container", sets name and size and also puts them
 * into the GameObject name, and registers LoadARModel on m_OnOpenApartment when an AR model name
 * is set. A click on a closed element starts a coroutine that closes the details page, calls
 * APListManager.s_CloseAllElements, waits 0.2 s, copies the record's fields into the panel, hooks
 * the details button to LoadARModelButtonHandler, then opens this page and the details page.
 * Closing this page removes that hook again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Button))]
public class ApartmentListElement : Page
{
    [Header("Apartment List Element Properties\n----------------------------")]
    [Space(10)]
    public bool downloaded;

    [Space(10)]
    private Text nameText;
    private Text sizeText;
    private Button downloadButton;
    private Button starButton;

    [SerializeField]
    ApartmentListElementData m_data;
    /// <summary>
    /// Every assignment reapplies the record to the UI, so changing the record's fields without
    /// reassigning data leaves the texts as they were.
    /// </summary>
    public ApartmentListElementData data
    {
        get { return m_data; }
        set
        {
            m_data = value;
            RefreshData();
        }
    }
    private Button button;
    private void Awake()
    {
        button = GetComponent<Button>();
    }
    private void Start()
    {
        ClosePage();
        // Removes the hook added in ClickOnNotSelected, so the shared details button stops loading
        // this element's model once this element closes.
        m_OnClosePage.AddListener(() => { APListManager.instance.openApartmentDetailsButton.onClick.RemoveListener(LoadARModelButtonHandler); });
    }

    [Space(10)]
    [SerializeField]
    public PageEvent m_OnOpenApartment = new PageEvent();
    private void RefreshData()
    {       
        Transform container = transform.FindChild("Container");   

        nameText = GetComponentInChildrenByName<Text>(container, "name");                  
        sizeText = GetComponentInChildrenByName<Text>(container, "size");                  
        downloadButton = GetComponentInChildrenByName<Button>(container, "download");      
        starButton = GetComponentInChildrenByName<Button>(container, "star");    
  
        if (nameText!=null) {    
            nameText.text = " " + data.name;   
            gameObject.name = data.id + " " + data.name;
        }     
        if (sizeText != null) {
            // "F0" rounds to no decimals, so a size of 72.6 shows as "73 m  " and the object name
            // becomes "id name [73]".
            sizeText.text = data.size.ToString("F0") + " m  ";
            gameObject.name += " [" + data.size.ToString("F0") + "]";
        }
             

        if (!string.IsNullOrEmpty(data.arModelName))
        {
            // Removing before adding keeps a single LoadARModel listener even when data is
            // assigned several times.
            this.m_OnOpenApartment.RemoveListener(LoadARModel);
            this.m_OnOpenApartment.AddListener(LoadARModel);
        }

        if(data.downloaded) downloadButton.interactable = false;
    }
    void LoadARModel()
    {
        ObjectLoader.instance.LoadObjectByName(data.arModelName);
        // Sets the detail pictures that the gallery holds, at most two.
        if (data.galleryImage.Length > 0) APListManager.instance.devHackBigPic1.sprite = data.galleryImage[0];
        if (data.galleryImage.Length > 1) APListManager.instance.devHackBigPic2.sprite = data.galleryImage[1];
    }

    public void LoadARModelButtonHandler()
    {
        LoadARModel();
    }

    public static ComponentType GetComponentInChildrenByName<ComponentType>(Transform searchIn, string n)
    {
        Transform child = searchIn.FindChild(n);
        // Returns default, which is null for component types, when no child has that name, which
        // is why RefreshData checks the texts for null.
        if (child == null) return default(ComponentType);

        return child.gameObject.GetComponent<ComponentType>();
    }
    public void ClickHandler()
    {
        Debug.Log("Click" + isOpen);
        if (isOpen)
        {
            ClickOnSelected();
        }
        else
        {
            StartCoroutine(ClickOnNotSelected());
        }
    }

    void ClickOnSelected()
    {
    }
    IEnumerator ClickOnNotSelected()
    {
        Debug.Log("_ClickOnNotSelected");

        APListManager.instance.apartmentDetails.ClosePage();

        APListManager.s_CloseAllElements();

        // Lets the pages closed above wait 0.2 seconds before the panel fields are overwritten.
        yield return new WaitForSeconds(0.2f);

        APListManager.instance.devHackForName.text = data.name;
        APListManager.instance.devHackForSize.text = data.size.ToString("F0") + " m2";
        APListManager.instance.devHackForRooms.text = data.roomsAtString;
        APListManager.instance.devHackForLevel.text = data.level.ToString();
        APListManager.instance.devHackForBalconyTerrace.text = (data.balconTerrace) ? "Yes" : "No";

        if (data.coverImage != null)
            APListManager.instance.devHackForImage.sprite = data.coverImage;

        APListManager.instance.openApartmentDetailsButton.onClick.AddListener(LoadARModelButtonHandler);
        // The details button can only be pressed for a downloaded apartment.
        APListManager.instance.openApartmentDetailsButton.interactable = data.downloaded;

        OpenPage();
        APListManager.instance.apartmentDetails.OpenPage();

        StopCoroutine(ClickOnNotSelected());
    }

    void OnDisable()
    {
        // Stops a pending ClickOnNotSelected, so a disabled element does not go on to open pages
        // after its wait.
        StopAllCoroutines();
    }
}
