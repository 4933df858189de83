/*
 * Shows the waypoint icon only while its projected point is on screen, placing the icon exactly at
 * that point with no clamping.
 */
using UnityEngine;

public class OnScreenWidget : WaypointWidget
{
    protected override void Update()
    {
        base.Update();

        Vector3 pos = GetScreenPos();
        Enable(OnScreen(pos));
        Position(pos);
    }

    protected override void Position(Vector3 screenPos)
    {

        if (m_Waypoint == null)
        {
            transform.localPosition = screenPos;
            return;
        }

        m_CachedTransform.localPosition = screenPos;
    }
}
