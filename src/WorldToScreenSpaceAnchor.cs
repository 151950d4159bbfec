using UnityEngine;

/*
    Supports: Ortho and Perspective

    Screen space is referred to as:
     pixel coordinates (u,v),
     viewport coordinates (e,f),
     or normalized device coordinates (x,y,z)
*/

public class WorldToScreenSpaceAnchor : MonoBehaviour
{
    // _UP screen, the object will remain where it is.
    // Objects up close to screen (0.1f) will appear large and objects further will appear smaller.
    // Usable for XZ plane (Rapidfire) and other world objects in Z-space.
    public bool doOnce = true;
    public Transform anchorTo;
    private bool done = false;
    private bool lateUpdateOnce = false;


    public Camera screenCamera;           // "Current"
    public Camera worldCamera;            // World  ($GameCamera)

    public bool ignoreZ;

    // Use in Midgame
    private Camera ScreenCamera
    {
        get
        {
            // This fallback searches the root's children, while Start searches upward from this
            // transform. The two can find different cameras.
            if (screenCamera == null)
            {
                // currently just the UI camera... but if there were more than one UI camera, this would need
                // to iterate over AllCameras.
                screenCamera = transform.root.GetComponentInChildren<Camera>();
            }
            if (screenCamera == null)
            {
                Debug.LogError("screenCamera is null", gameObject);
            }
            return screenCamera;
        }
    }

    // Use in Midgame
    // e.g. $GameCamera
    private Camera WorldCamera
    {
        get
        {
            if (worldCamera == null)
            {
                worldCamera = FindCameraInHierarchy(anchorTo);
            }
            if (worldCamera == null)
            {
                Debug.LogError("worldCamera is null", gameObject);
            }
            return worldCamera;
        }
    }


    void Start()
    {
        if (anchorTo == null)
        {
            return;
        }

        // If these are not set explicitly, use FindCameraInHierarchy to find reasonable values.
        if (!screenCamera)
        {
            screenCamera = FindCameraInHierarchy(transform); // e.g. the UI Camera
        }
        if (!worldCamera)
        {
            worldCamera = FindCameraInHierarchy(anchorTo); // e.g. the Game Camera
        }
    }

    /// <summary>
    /// LateUpdate runs after Update, so anchorTo has already been moved for this frame when it is
    /// read here.
    /// </summary>
    void LateUpdate()
    {
        // With doOnce set, the anchor is placed in the first LateUpdate only and then stays put.
        // When doOnce starts false, Anchor runs every frame.
        if (doOnce)
        {
            doOnce = false;
            done = true;
            Anchor();
        }
        else if (!doOnce && !done)
        {
            Anchor();
        }

        if (lateUpdateOnce)
        {
            lateUpdateOnce = false;
            // Anchor is called by name, so renaming it breaks this delayed call.
            Invoke("Anchor", 0.2f);
        }
    }

    public void Anchor()
    {
        if (anchorTo == null)
        {
            return;
        }

        // gets the screen space coordinates of "anchorTo"
        if (WorldCamera == null)
        {
            return;
        }
        // The z of the screen point is the depth in front of the world camera in world units.
        // ScreenToWorldPoint below uses it as the depth in front of the screen camera.
        Vector3 inScreenSpacePosition = WorldCamera.WorldToScreenPoint(anchorTo.position);


        if (ScreenCamera == null)
        {
            return;
        }

        float shimZ = 0f;
        if (ignoreZ)
        {
            shimZ = this.transform.localPosition.z;
        }


        // Move the anchor game object hierarchy to that position in Screen Space.
        // (e.g. an object that uses a UI sprite to float between the left and right border)
        this.transform.position = ScreenCamera.ScreenToWorldPoint(inScreenSpacePosition);

        if (ignoreZ)
        {
            this.transform.localPosition = new Vector3(
                this.transform.localPosition.x,
                this.transform.localPosition.y,
                shimZ);
        }
    }

    private Camera FindCameraInHierarchy(Transform t)
    {
        if (t == null)
        {
            return null;
        }

        // Searches for GameObject, then any of its parents for a Component of type Camera.
        Camera found = t.GetComponentInParent<Camera>();
        if (found == null)
        {
            Debug.LogError("Could not find camera");
        }
        return found;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.05f);
    }

}
