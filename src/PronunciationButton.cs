/*
 * Makes a button open the exercise view. Awake caches the audio clip, sprite and ColorScript from
 * the same GameObject and finds the ExerciseUIController. It then registers a click listener that
 * passes those values, plus Name, to ShowExerciseUI.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PronunciationButton : MonoBehaviour
{
    public string Name;

    private AudioClip audio;
    private Sprite image;
    private ColorScript color;

    [Inject]
    private ExerciseUIController exerciseUIController;

    private void Awake()
    {
        // The clip and sprite are read once here, so later changes to the AudioSource or Image are
        // not passed on.
        audio = GetComponent<AudioSource>().clip;
        image = GetComponent<Image>().sprite;

        color = GetComponent<ColorScript>();
        exerciseUIController = FindObjectOfType<ExerciseUIController>();

        GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowUIView();
        });
    }

    private void ShowUIView()
    {
        exerciseUIController.ShowExerciseUI(audio, Name, image, color);
    }
}
