using UnityEngine;

/// <summary>
/// Base of the stop markers: a GUITexture placed in viewport units (0 to 1) and tinted with its
/// waypoint's IconTint. A marker whose waypoint is Off gets alpha 0, so it is not shown.
/// </summary>
public abstract class WaypointWidget : MonoBehaviour
{
    [SerializeField]
    protected Waypoint m_Waypoint;

    protected Transform m_CachedTransform;
    protected float m_AlphaFactor = 1f;

    void Awake()
    {
        m_CachedTransform = transform;
    }

    protected virtual void Update()
    {
        if (m_Waypoint == null)
            return;

        m_AlphaFactor = m_Waypoint.DisplayStyle == Waypoint.Display.Normal ? 1f : 0f;
        Color tint = m_Waypoint.IconTint;
        tint.a *= m_AlphaFactor;
        GetComponent<GUITexture>().color = tint;
    }

    /// <summary>
    /// The waypoint's viewport position; with no waypoint, the widget's own localPosition.
    /// </summary>
    protected Vector3 GetScreenPos()
    {
        if (m_Waypoint == null)
            return transform.localPosition;

        return WaypointSystem.Instance.Camera.WorldToViewportPoint(m_Waypoint.transform.position);
    }

    /// <summary>
    /// In front of the camera, with x and y within 0 to 1.
    /// </summary>
    protected bool OnScreen(Vector3 pos)
    {
        return pos.z > 0 && pos.x >= 0 && pos.x <= 1 && pos.y >= 0 && pos.y <= 1;
    }

    protected abstract void Position(Vector3 screenPos);

    protected virtual void Enable(bool enable)
    {
        GetComponent<GUITexture>().enabled = enable;
    }
}
