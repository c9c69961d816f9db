using UnityEngine;


/// <summary>
/// On awake, sets the camera to be orthographic and sizes it 
/// so that the visible world width stays at the target width
/// </summary>
[RequireComponent(typeof(Camera))]
class Camera2D : MonoBehaviour
{
    /// <summary>
    /// The world width is fixed at 768 units; the visible height follows the screen aspect.
    /// </summary>
    public static int targetWidth = 768;
    public static int targetHeight = 1024;

    void Awake()
    {
        GetComponent<Camera>().orthographic = true;
        SetUniform();
    }

    /// <summary>
    /// This runs every frame so that resolution or orientation changes are picked up; the size is
    /// only written when it changes.
    /// </summary>
    void Update()
    {
        this.SetUniform();
    }

    private float getTargetScreenWidth()
    {
        return targetWidth;
    }
    private float getTargetScreenHeight()
    {
        return targetHeight;
    }

    /// <summary>
    /// This is called when the screen orientation changes, 
    /// this takes the screen aspect rhatio into account and sizes the camera to always 
    /// use a world space appropriate to the screen size.
    /// Can be run on demand incase we return form a state change which 
    /// changes the screen orientation.
    /// </summary>
    private void SetUniform()
    {
        float cameraSize = getViewSize();
        if (cameraSize != GetComponent<Camera>().orthographicSize)
        {
            GetComponent<Camera>().orthographicSize = cameraSize;
        }
    }

    public float getViewSize()
    {
        // View space is the chosen width.

        var cameraSize = 0.5f * getTargetScreenWidth() * Screen.height / Screen.width;
        return cameraSize;
    }
}
