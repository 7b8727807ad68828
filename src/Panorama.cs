/*
 * Shows a panorama through a skybox camera that turns when the user drags and spins slowly on its
 * own after a pause. Drag deltas are scaled by screen density and field of view, then tilt and
 * turn the camera. On release the last delta is halved, and Update then lets it fade each frame
 * until it is tiny. Each manual or coasting rotation stamps latestTouch, and once autoAnimLimit
 * seconds pass without one, Update turns the camera by autoRotateDirection per second. With
 * GyroEnabled, drags are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Panorama : MonoBehaviour, IPinchHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{

    
    public RawImage rawImage;
    public Camera panoCam;
    public bool useRenderTexture=false;

    RenderTexture renderTexture;
    public Skybox skybox;

    public bool GyroEnabled;

    public Material[] skyboxZ;

    public void EnableCamera()
    {
        panoCam.gameObject.SetActive(true);
    }

    public void DisableCamera()
    {
        panoCam.gameObject.SetActive(false);
    }

    [SerializeField]
    Material m_activeSkybox;
    public Material activeSkybox
    {
        get { return m_activeSkybox; }
        set
        {
            m_activeSkybox = value;
            skybox.material = m_activeSkybox;
        }
    }

    public void ChangeSkyBox(int nBoxId)
    {
        if(skyboxZ==null || skyboxZ.Length<1)
        {
            return;
        }
        // The index is clamped, so with three materials id 7 picks index 2 and -1 picks index 0. A
        // null or empty array changes nothing.
        activeSkybox = skyboxZ[Mathf.Clamp(nBoxId,0,skyboxZ.Length-1)];
    }
	// Use this for initialization
	void Start () {
        
        // Dragging is only switched off when the gyroscope is actually running.
        if (GyroEnabled && !Input.gyro.enabled)
        {
            GyroEnabled = false;
        }
        Input.multiTouchEnabled = true;

        if(useRenderTexture)
        {
            if (renderTexture == null)
            {
                // The texture is half the current resolution with a 16-bit depth buffer. For
                // example, a 1080×1920 display gives 540×960.
                renderTexture = new RenderTexture(Screen.currentResolution.width / 2,
                        Screen.currentResolution.height / 2, 16);
            }
            renderTexture.filterMode = FilterMode.Bilinear;
            renderTexture.useMipMap = false;
            panoCam.targetTexture = renderTexture;
            rawImage.texture = renderTexture;

        }else
        {
            rawImage.color = new Color(0, 0, 0, 0);
        }

        skybox.material = activeSkybox;
	}

    private void OnEnable()
    {
        // Each time the object is enabled, zoom is reset and the idle timer restarts, so
        // auto-rotation waits the full autoAnimLimit again.
        panoCam.fieldOfView = initPanoCamFieldOfView;
        latestTouch = Time.realtimeSinceStartup;
    }

    float zoomStart;

    [Space(20)]
    public float initPanoCamFieldOfView = 53;
    public float maxPanoCamFieldOfView = 62;
    public float minPanoCamFieldOfView = 35;

    public float autoAnimLimit = 7; // in seconds
    float latestTouch = 0;
    public Vector2 autoRotateDirection = Vector3.zero;


    public void OnBeginDrag(PointerEventData eventData)
    {
        if(GyroEnabled)
        {
            return;
        }
        
        dragDelta = new Vector2(0, 0);
        dragging = true;
        Debug.Log(eventData.delta);
    }

    bool dragging = false;

    Vector2 dragDelta = new Vector2(0, 0);
    public void OnDrag(PointerEventData eventData)
    {
        if (GyroEnabled)
        {
            return;
        }
        // A wider field of view turns further per pixel. For example, 100 px at 400 dpi with fov
        // 53 gives 100/400×0.254×53 ≈ 3.37 degrees.
        dragDelta = (eventData.delta / Screen.dpi * 0.254f) * panoCam.fieldOfView;
        RotatePanoCam(dragDelta);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (GyroEnabled)
        {
            return;
        }
        // Halving on release softens the coasting that Update applies after the drag.
        dragDelta = Vector2.Lerp(dragDelta, Vector2.zero, 0.5f);
        dragging = false;
        latestTouch = Time.realtimeSinceStartup;
    }

    void RotatePanoCam(Vector2 dragDelta,bool autorotate=false)
    {
        // A horizontal drag yaws the camera and a vertical drag pitches it, both built from its
        // current Euler angles.
        panoCam.transform.rotation = Quaternion.Euler(new Vector3(panoCam.transform.rotation.eulerAngles.x + dragDelta.y,
                       panoCam.transform.rotation.eulerAngles.y - dragDelta.x, panoCam.transform.rotation.eulerAngles.z));
        if(!autorotate)
        {
            latestTouch = Time.realtimeSinceStartup;
        }
    }

	// Update is called once per frame
	void Update () {
        if (!dragging && (Mathf.Abs(dragDelta.x)+ Mathf.Abs(dragDelta.y)) > 0.01f)
        {
            // Each frame keeps 90% of the delta. For example, (2,0) becomes 1.8, then 1.62, and so
            // on, until |x|+|y| is no more than 0.01. Because this passes autorotate false,
            // auto-rotation stays held off while the camera coasts.
            dragDelta = Vector2.Lerp(dragDelta, Vector2.zero, 0.1f );
            RotatePanoCam(dragDelta);
        }
        if ((latestTouch + autoAnimLimit) < Time.realtimeSinceStartup)
        {
            // realtimeSinceStartup ignores timeScale, while deltaTime makes autoRotateDirection a
            // rate in degrees per second.
            RotatePanoCam(autoRotateDirection*Time.deltaTime,true);
        }
    }

    public void OnPinch(PinchRotateEventData eventData)
    {
        Debug.Log("Pinch [cm] " + (eventData.delta / Screen.dpi * 2.54f).ToString());
    }

}
