/*
 * Holds a single public Sprite reference on a GameObject.
 */
using UnityEngine;

public class SpriteScript : MonoBehaviour
{
    public Sprite Sprite;
}
