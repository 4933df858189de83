/*
 * Shows a waypoint's marker only while its projected point is off screen. The marker is then
 * placed by the WaypointSystem style, either on a compass ring around the centre or clamped inside
 * a margin at the edge. Positions are in normalized screen units, with 0.5 as the centre. An
 * optional arrow turns from the centre toward the placed marker.
 */
using UnityEngine;

public class OffScreenWidget : WaypointWidget
{
    [SerializeField]
    private RotatableGUITexture m_Arrow;

    protected override void Update()
    {
        base.Update();

        // pos is a struct copy, so the on-screen test below uses the raw projected point.
        Vector3 pos = GetScreenPos();
        Position(pos);

        if (m_Waypoint == null)
            return;

        Enable(!OnScreen(pos));

        // Update the direction Arrow
        if (m_Arrow != null)
        {
            Color finalColor = m_Waypoint.IconTint;
            finalColor.a *= m_AlphaFactor;

            m_Arrow.Color = finalColor;

            // Vector2.Angle is unsigned, so the rotation is negated on the left: a marker at (0.1,
            // 0.5) gives 90, which becomes -90.
            Vector2 direction = new Vector2(m_CachedTransform.localPosition.x - 0.5f, m_CachedTransform.localPosition.y - 0.5f);

            // Rotation
            m_Arrow.Rotation = Vector2.Angle(Vector2.up, direction.normalized);
            if (direction.x < 0)
            {
                m_Arrow.Rotation *= -1;
            }
        }
    }

    protected override void Position(Vector3 screenPos)
    {

        if (m_Waypoint == null || WaypointSystem.Instance.Camera == null)
        {
            transform.localPosition = screenPos;
            return;
        }

        WaypointSystem.OffscreenStyle style = WaypointSystem.Instance.Style;

        switch (style)
        {
            case WaypointSystem.OffscreenStyle.Compass:

                // find the direction in world space, then convert back to screen space,
                // as once it is off screen we cannot work by inverting
                Vector3 screenCentreToWaypointWorldSpace = m_Waypoint.transform.position - WaypointSystem.Instance.Camera.transform.position;
                Vector3 screenCentreToWaypointCameraSpace = WaypointSystem.Instance.Camera.transform.InverseTransformDirection(screenCentreToWaypointWorldSpace);
                screenCentreToWaypointCameraSpace.z = 0.0f;
                // With CompassSize 1 and a 16:9 camera, a waypoint straight to the right lands at
                // x = 0.5 + 0.5 / 1.78, about 0.78. A waypoint dead ahead has no x or y component
                // and sits at the centre.
                screenCentreToWaypointCameraSpace = screenCentreToWaypointCameraSpace.normalized / 2.0f;
                // this is further away if aspect ratio is narrower, since we want it to be at / near the edge of the screen
                screenPos.x = 0.5f + (screenCentreToWaypointCameraSpace.x * WaypointSystem.Instance.CompassSize / WaypointSystem.Instance.Camera.aspect);
                screenPos.y = 0.5f + (screenCentreToWaypointCameraSpace.y * WaypointSystem.Instance.CompassSize);

                m_CachedTransform.localPosition = screenPos;
                break;

            case WaypointSystem.OffscreenStyle.Clamp:
                float safeMargin = WaypointSystem.Instance.SafeMargin;
                screenPos.x = Mathf.Clamp(screenPos.x, safeMargin, 1f - safeMargin);
                screenPos.y = Mathf.Clamp(screenPos.y, safeMargin, 1f - safeMargin);

                // flip to point at object that is behind
                bool waypointInFrontOfCamera = Vector3.Dot(WaypointSystem.Instance.Camera.transform.forward, WaypointSystem.Instance.Camera.transform.position - m_Waypoint.transform.position) <= 0.0f;

                // Behind the camera the projection comes out mirrored, so both axes are flipped.
                // With SafeMargin 0.05, a point at x = 1.3 is first held at 0.95 and then becomes
                // 0.05.
                screenPos.x = waypointInFrontOfCamera ? screenPos.x : 1.0f - screenPos.x;
                screenPos.y = waypointInFrontOfCamera ? screenPos.y : 1.0f - screenPos.y;

                m_CachedTransform.localPosition = screenPos;
                break;
            default:
                throw new UnityException("WaypointSystem.OffscreenStyle enumeration element not implemented in OffScreenWidget::Widget");
        }
    }

    protected override void Enable(bool enable)
    {
        base.Enable(enable);

        if (m_Arrow != null)
        {
            m_Arrow.gameObject.SetActive(enable);
        }
    }
}
