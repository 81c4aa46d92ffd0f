/// <summary>
/// Each frame, stretches the assigned GUITexture's pixel inset to fill the screen and records a
/// finger as down once any touch appears.
/// </summary>
[System.Serializable]
public class TouchStart : UnityEngine.MonoBehaviour
{
    private int lastFingerId;
    public UnityEngine.GUITexture gui;
    private UnityEngine.Rect defaultRect;
    /// <summary>
    /// -1 means no finger is recorded, which is what IsFingerDown checks against.
    /// </summary>
    public TouchStart() => lastFingerId = -1;
    public virtual bool IsFingerDown() => lastFingerId != -1;
    public virtual void Update()
    {
        UnityEngine.Rect rect;
        // Rect is a struct, so it is copied, edited and assigned back to make the change take
        // effect.
        rect = gui.pixelInset;
        rect.width = UnityEngine.Screen.width;
        gui.pixelInset = rect;
        rect = gui.pixelInset;
        rect.height = UnityEngine.Screen.height;
        gui.pixelInset = rect;
        defaultRect = gui.pixelInset;
        // Any touch count above zero sets the id.
        if (!(UnityEngine.Input.touchCount <= 0))
        {
            lastFingerId = 1;
        }
    }

    public virtual void Main()
    {
    }
}
