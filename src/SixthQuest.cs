/*
 * Counts how many times each of nine colour-named objects is dropped through the
 * DragAndDropController. The first time a colour's count equals toShowDetailsCount, it passes that
 * object's sound, name, sprite and ColorScript to the ExerciseUIController. Start hooks
 * AfterRelease onto the drag controller's event. Each release then flows through AfterRelease,
 * which bumps the counter matched by the object's name, and on into CheckCounters, which decides
 * whether to call LoadObjectDataToUI. The counters and shown-flags persist for the component's
 * lifetime, so each colour's details appear at most once.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class SixthQuest : MonoBehaviour
{
    [Inject]
    InputManager _inputManger;

    [Inject]
    private SceneManager _sceneManager;

    [Inject]
    private ExerciseUIController _exerciseController;

    [Inject]
    private DragAndDropController _dragAndDrop;
    private GameObject QuestObject;
    private int yellowCount;
    private int redCount;
    private int greenCount;
    private int brownCount;
    private int pinkCount;
    private int blueCount;
    private int blackCount;
    private int purpleCount;
    private int orangeCount;

    private bool isYellowShowed;
    private bool isRedShowed;
    private bool isGreenShowed;
    private bool isBrownShowed;
    private bool isPinkShowed;
    private bool isBlueShowed;
    private bool isBlackShowed;
    private bool isPurpleShowed;
    private bool isOrangeShowed;

    /// <summary>
    /// Compared with equality, so only the exact release that reaches it triggers. For example,
    /// with 3 the third Yellow release shows the UI, and the fourth does not because isYellowShowed
    /// is already set. Being public on a MonoBehaviour, it is serialized and set in the Inspector.
    /// </summary>
    public int toShowDetailsCount;
    private float x;
    private float y;
    private float z;
    private Vector2 pos;

    void Start()
    {
        // These scene searches replace whatever injection supplied. The subscription below throws
        // if the scene has no DragAndDropController.
        _dragAndDrop = FindObjectOfType<DragAndDropController>();
        _exerciseController = FindObjectOfType<ExerciseUIController>();
        _dragAndDrop.AfterRelease += AfterRelease;
        QuestObject = GameObject.Find("Scene/SixthExercise");
    }

    private void AfterRelease(GameObject obj, GameObject container)
    {
         // Names must match exactly, including case. An object whose name matches none of the nine
         // changes no counter but still goes through CheckCounters.
         if (obj.name == "Yellow")
         {
             yellowCount++;
             Debug.Log("Yellow count: " + yellowCount);
         }
         if (obj.name == "Red")
         {
             redCount++;
             Debug.Log("Red count: " + redCount);
         }
         if (obj.name == "Green")
         {
             greenCount++;
             Debug.Log("Green count: " + greenCount);
         }
         if (obj.name == "Brown")
         {
             brownCount++;
             Debug.Log("Brown count: " + brownCount);
         }
         if (obj.name == "Pink")
         {
             pinkCount++;
             Debug.Log("Pink count: " + pinkCount);
         }
         if (obj.name == "Blue")
         {
             blueCount++;
             Debug.Log("Blue count: " + blueCount);
         }
         if (obj.name == "Black")
         {
             blackCount++;
             Debug.Log("Black count: " + blackCount);
         }
         if (obj.name == "Purple")
         {
             purpleCount++;
             Debug.Log("Purple count: " + purpleCount);
         }
         if (obj.name == "Orange")
         {
             orangeCount++;
             Debug.Log("Orange count: " + orangeCount);
         }

         // Runs after the increment, so the release that brings a count up to the threshold is the
         // one that shows the details.
         CheckCounters(obj);
    }

    /// <summary>
    /// Every colour is checked, not only the released one. Whichever branch fires, it shows the UI
    /// for obj, the object just released.
    /// </summary>
    private void CheckCounters(GameObject obj)
    {
        if (yellowCount == toShowDetailsCount && !isYellowShowed)
        {
            LoadObjectDataToUI(obj);
            // Setting the flag keeps this colour from triggering again even if its count were to
            // return to the threshold.
            isYellowShowed = true;
        }
        if (redCount == toShowDetailsCount && !isRedShowed)
        {
            LoadObjectDataToUI(obj);
            isRedShowed = true;
        }
        if (greenCount == toShowDetailsCount && !isGreenShowed)
        {
            LoadObjectDataToUI(obj);
            isGreenShowed = true;
        }
        if (brownCount == toShowDetailsCount && !isBrownShowed)
        {
            LoadObjectDataToUI(obj);
            isBrownShowed = true;
        }
        if (pinkCount == toShowDetailsCount && !isPinkShowed)
        {
            LoadObjectDataToUI(obj);
            isPinkShowed = true;
        }
        if (blueCount == toShowDetailsCount && !isBlueShowed)
        {
            LoadObjectDataToUI(obj);
            isBlueShowed = true;
        }
        if (blackCount == toShowDetailsCount && !isBlackShowed)
        {
            LoadObjectDataToUI(obj);
            isBlackShowed = true;
        }
        if (purpleCount == toShowDetailsCount && !isPurpleShowed)
        {
            LoadObjectDataToUI(obj);
            isPurpleShowed = true;
        }
        if (orangeCount == toShowDetailsCount && !isOrangeShowed)
        {
            LoadObjectDataToUI(obj);
            isOrangeShowed = true;
        }
    }
    private void LoadObjectDataToUI(GameObject obj)
    {
         // GetComponentInParent looks at obj first and then its ancestors, so the clip can sit on
         // the object or a container above it. The first two lookups are dereferenced directly, so
         // obj must have a SpriteRenderer and an AudioSource on itself or above.
         var clip = obj.GetComponentInParent<AudioSource>().clip;
         var sprite = obj.GetComponent<SpriteRenderer>().sprite;
         var color = obj.GetComponent<ColorScript>();
         _exerciseController.ShowExerciseUI(clip, obj.name, sprite, color);
    }
}
