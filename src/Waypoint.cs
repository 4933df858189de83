using UnityEngine;

/// <summary>
/// A stop's marker; Checkpoint switches it between Normal and Off, and the widgets show it.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public enum Display { Normal, Off }

    public Display DisplayStyle;
    public Color IconTint = Color.white;
}
