/*
 * Serializable introduction entry holding two text fields, a sprite and an audio clip, editable in
 * the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class IntrodcutionModel
{
    [SerializeField]
    public string PLText;
    [SerializeField]
    public string EngText;
    [SerializeField]
    public Sprite sprite;
    [SerializeField]
    public AudioClip audio;
}
