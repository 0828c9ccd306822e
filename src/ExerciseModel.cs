/*
 * Serializable record pairing an exercise's name with its prefab and screenshot.
 */
using UnityEngine;

[System.Serializable]
public class ExerciseModel
{
    [SerializeField]
    public string Name;
    [SerializeField]
    public GameObject Exercise;
    [SerializeField]
    public Sprite Screenshot;
}
