using UnityEngine;

/// <summary>
/// The edge arrow of an OffScreenWidget: Color tints its GUITexture, Rotation (degrees) is kept
/// for drawing.
/// </summary>
public class RotatableGUITexture : MonoBehaviour
{
    public float Rotation;

    public Color Color
    {
        set { GetComponent<GUITexture>().color = value; }
    }
}
