/*
 * Serializable record pairing a title with a Word value.
 */
using UnityEngine;

[System.Serializable]
public class PronunciationModel
{
    [SerializeField]
    public string Title;

    [SerializeField]
    public Word Word;
}
