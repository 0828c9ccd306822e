/*
 * Holds a background and text color pair, editable in the Unity Inspector.
 */
using UnityEngine;

public class ColorScript : MonoBehaviour
{
    public Color32 backgroundColor;
    public Color32 textColor;
}
