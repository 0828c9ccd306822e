/*
 * Counts drag-and-drop releases for nine named items and shows the exercise UI for a kind the
 * first time its count reaches toShowDetailsCount. AfterRelease counts every release of a known
 * name regardless of which container it landed on, and does not move or lock the item. Data flows
 * from DragAndDropController.AfterRelease through a name-based counter increment to CheckCounters
 * and then LoadObjectDataToUI. That last step forwards the item's clip, name, sprite and
 * ColorScript to ExerciseUIController.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class EleventhQuest : MonoBehaviour
{
    [Inject] InputManager _inputManger;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    [Inject] DragAndDropController _dragAndDrop;

    GameObject QuestObject;
    int snakeCount;
    int frogCount;
    int spiderCount;
    int batCount;
    int todpoleCount;
    int plumCount;
    int appleCount;
    int pearCount;
    int pumpkinCount;

    bool isSnakeShowed;
    bool isFrogShowed;
    bool isSpiderShowed;
    bool isBatShowed;
    bool isTodpoleShowed;
    bool isPlumShowed;
    bool isAppleShowed;
    bool isPearShowed;
    bool isPumpkinShowed;
    public int toShowDetailsCount;

    void Start()
    {
        _dragAndDrop = FindObjectOfType<DragAndDropController>();
        _exerciseController = FindObjectOfType<ExerciseUIController>();
        // Subscribing with += keeps other handlers attached; nothing here unsubscribes.
        _dragAndDrop.AfterRelease += AfterRelease;
        QuestObject = GameObject.Find("Scene/EleventhExercise");
    }

    /// <summary>
    /// container is not read here, so every release counts, and releasing the same item twice adds
    /// two.
    /// </summary>
    void AfterRelease(GameObject obj, GameObject container)
    {
        if (obj.name == "Snake")
        {
            snakeCount++;
            Debug.Log("Snake count: " + snakeCount);
        }
        if (obj.name == "Frog")
        {
            frogCount++;
            Debug.Log("Frog count: " + frogCount);
        }
        if (obj.name == "Spider")
        {
            spiderCount++;
            Debug.Log("Spider count: " + spiderCount);
        }
        if (obj.name == "Bat")
        {
            batCount++;
            Debug.Log("Bat count: " + batCount);
        }

        // The object name "Topdole" is the one that feeds todpoleCount.
        if (obj.name == "Topdole")
        {
            todpoleCount++;
            Debug.Log("Topdole count: " + todpoleCount);
        }
        if (obj.name == "Plum")
        {
            plumCount++;
            Debug.Log("Plum count: " + plumCount);
        }
        if (obj.name == "Apple")
        {
            appleCount++;
            Debug.Log("Apple count: " + appleCount);
        }
        if (obj.name == "Pear")
        {
            pearCount++;
            Debug.Log("Pear count: " + pearCount);
        }
        if (obj.name == "Pumpkin")
        {
            pumpkinCount++;
            Debug.Log("Pumpkin count: " + pumpkinCount);
        }

        CheckCounters(obj);
    }

    /// <summary>
    /// Each kind fires once, when its counter equals toShowDetailsCount exactly and its flag is
    /// still false. The UI always shows the item passed in. With toShowDetailsCount 2, the second
    /// Frog release shows Frog details and later Frog releases show nothing.
    /// </summary>
    private void CheckCounters(GameObject obj)
    {
        if (snakeCount == toShowDetailsCount && !isSnakeShowed)
        {
            LoadObjectDataToUI(obj);
            isSnakeShowed = true;
        }
        if (frogCount == toShowDetailsCount && !isFrogShowed)
        {
            LoadObjectDataToUI(obj);
            isFrogShowed = true;
        }
        if (spiderCount == toShowDetailsCount && !isSpiderShowed)
        {
            LoadObjectDataToUI(obj);
            isSpiderShowed = true;
        }
        if (batCount == toShowDetailsCount && !isBatShowed)
        {
            LoadObjectDataToUI(obj);
            isBatShowed = true;
        }
        if (todpoleCount == toShowDetailsCount && !isTodpoleShowed)
        {
            LoadObjectDataToUI(obj);
            isTodpoleShowed = true;
        }
        if (plumCount == toShowDetailsCount && !isPlumShowed)
        {
            LoadObjectDataToUI(obj);
            isPlumShowed = true;
        }
        if (appleCount == toShowDetailsCount && !isAppleShowed)
        {
            LoadObjectDataToUI(obj);
            isAppleShowed = true;
        }
        if (pearCount == toShowDetailsCount && !isPearShowed)
        {
            LoadObjectDataToUI(obj);
            isPearShowed = true;
        }
        if (pumpkinCount == toShowDetailsCount && !isPumpkinShowed)
        {
            LoadObjectDataToUI(obj);
            isPumpkinShowed = true;
        }

    }

    /// <summary>
    /// The GameObject name is passed as the label, so scene object names reach ExerciseUIController
    /// unchanged.
    /// </summary>
    void LoadObjectDataToUI(GameObject obj)
    {
        var clip = obj.GetComponentInParent<AudioSource>().clip;
        var sprite = obj.GetComponent<SpriteRenderer>().sprite;
        var colorScript = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite, colorScript);
    }

}
