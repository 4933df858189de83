using UnityEngine;

/// <summary>
/// The scene's one marker system: the camera through which markers are projected and the style of
/// the edge arrows.
/// </summary>
public class WaypointSystem : MonoBehaviour
{
    public enum OffscreenStyle { Compass, Clamp }

    public static WaypointSystem Instance;

    [SerializeField]
    private Camera m_Camera;

    public OffscreenStyle Style;
    public float CompassSize = 1f;
    public float SafeMargin = 0.05f;

    /// <summary>
    /// Camera.main when no camera is set.
    /// </summary>
    public Camera Camera
    {
        get { return m_Camera != null ? m_Camera : Camera.main; }
    }

    void Awake()
    {
        Instance = this;
    }
}
