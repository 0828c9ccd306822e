/*
 * Counts drops of objects named Book, Ruler, Rubber, Pen, Notebook and Pencil, and shows the
 * exercise UI for a name the first time its count reaches toShowDetailsCount. Awake subscribes
 * AfterRelease to the drag-and-drop controller's release event. Each release plays the score sound
 * for a recognised name and bumps that name's counter. It then calls CheckCounters, which passes
 * the released object to LoadObjectDataToUI. The show flags are never cleared, so each name's UI
 * appears at most once per component lifetime.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;

public class FirstQuest : MonoBehaviour {
    [Inject] InputManager _inputManger;
    [Inject] DragAndDropController _dragAndDrop;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    /// <summary>
    /// Per-name drop counters, compared by equality, so a name fires only on the drop that makes
    /// its counter exactly equal to toShowDetailsCount.
    /// </summary>
    int bookCount;
    int rulersCount;
    int pensCount;
    int pencilsCount;
    int notebooksCount;
    int rubbersCount;

    /// <summary>
    /// Latches set once a name's UI has been shown; later drops of that name only keep counting.
    /// </summary>
    bool isBookShowed = false;
    bool isRulersShowed = false;
    bool isPensShowed = false;
    bool isPencilsShowed = false;
    bool isNotebooksShowed = false;
    bool isRubbersShowed = false;

    public int toShowDetailsCount;

    AudioSource ScoreAudio;

    void Awake() {
        // The controllers come from a scene search that overwrites the injected fields; if no
        // DragAndDropController is found, the subscription below throws.
        _dragAndDrop = GameObject.FindObjectOfType<DragAndDropController>();
        _exerciseController = GameObject.FindObjectOfType<ExerciseUIController>();
        _dragAndDrop.AfterRelease += AfterRelease;
        // ScoreAudio is the AudioSource on this same GameObject, and AfterRelease plays it for
        // every recognised drop.
        ScoreAudio = gameObject.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Only the counter for obj's name changed in this call, so normally only that name's branch
    /// can newly match and obj is the right object to show. For example, with toShowDetailsCount 3,
    /// the third "Pen" drop sets pensCount to 3 and shows the pen data.
    /// </summary>
    void CheckCounters(GameObject obj) {
        if (bookCount == toShowDetailsCount && !isBookShowed)
        {
            LoadObjectDataToUI(obj);
            isBookShowed = true;
        }
        
        if (rulersCount == toShowDetailsCount && !isRulersShowed)
        {
            LoadObjectDataToUI(obj);
            isRulersShowed = true;
        }

        if (pensCount == toShowDetailsCount && !isPensShowed)
        {
            LoadObjectDataToUI(obj);
            isPensShowed = true;
        }

        if (pencilsCount == toShowDetailsCount && !isPencilsShowed)
        {
            LoadObjectDataToUI(obj);
            isPencilsShowed = true;
        }

        if (notebooksCount == toShowDetailsCount && !isNotebooksShowed)
        {
            LoadObjectDataToUI(obj);
            isNotebooksShowed = true;
        }

        if (rubbersCount == toShowDetailsCount && !isRubbersShowed)
        {
            LoadObjectDataToUI(obj);
            isRubbersShowed = true;
        }
    }

    void LoadObjectDataToUI(GameObject obj) {
        // GetComponentInParent checks obj itself before its ancestors, so the clip can come from
        // obj or any parent.
        AudioClip clip = obj.GetComponentInParent<AudioSource>().clip;
        Sprite sprite = obj.GetComponent<SpriteRenderer>().sprite;
        ColorScript color = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite, color);
    }

    void AfterRelease(GameObject obj,GameObject container) {
        // Names are matched exactly and case-sensitively; a release of any other object changes no
        // counter and plays no sound, but CheckCounters still runs.
        if (obj.name == "Book")
        {
            ScoreAudio.Play();
            bookCount++;
            Debug.Log("Book count: " + bookCount);            
        }
      
        if(obj.name == "Ruler")
        {
            ScoreAudio.Play();
            rulersCount++;
            Debug.Log("Ruler count: " + rulersCount);            
        }
      
        if(obj.name == "Rubber")
        {
            ScoreAudio.Play();
            rubbersCount++;
            Debug.Log("Rubber count: " + rubbersCount);            
        }

        if (obj.name == "Pen")
        {
            ScoreAudio.Play();
            pensCount++;
            Debug.Log("Pen count: " + pensCount);
        }

        if (obj.name == "Notebook")
        {
            ScoreAudio.Play();
            notebooksCount++;
            Debug.Log("Notebook count: " + notebooksCount);
        }

        if (obj.name == "Pencil")
        {
            ScoreAudio.Play();
            pencilsCount++;
            Debug.Log("Pencil count: " + pencilsCount);
        }

        CheckCounters(obj);
    }    
}
