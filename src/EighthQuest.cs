/*
 * Runs a sorting exercise in which items are dragged onto containers. A drop counts only when the
 * item's name equals the container's name, and the item is then snapped in place and locked.
 * Per-kind counters track correct drops for five item names. The first time a kind reaches
 * toShowDetailsCount, the exercise UI is shown for that item with its sound, sprite and colour
 * data. All input arrives through DragAndDropController.AfterRelease, subscribed in Start.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class EighthQuest : MonoBehaviour
{
    [Inject] InputManager _inputManger;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    [Inject] DragAndDropController _dragAndDrop;

    GameObject QuestObject;

    int umbrellasCount;
    int applesCount;
    int pearsCount;
    int toadstoolsCount;
    int hedgehogsCount;

    bool isUmbrellasShowed;
    bool isApplesShowed;
    bool isPearsShowed;
    bool isToadStoolsShowed;
    bool isHedgehogsShowed;
    int endCount;
    public int elementsCount;
    public int toShowDetailsCount;

    void Start()
    {
        _dragAndDrop = FindObjectOfType<DragAndDropController>();
        _exerciseController = FindObjectOfType<ExerciseUIController>();
        // Added with +=, so other AfterRelease subscribers keep running.
        _dragAndDrop.AfterRelease += AfterRelease;

        QuestObject = GameObject.Find("Scene/EighthExercise");
    }

    void AfterRelease(GameObject obj, GameObject container)
    {
        // Matching is by GameObject name, so item and target must carry identical names in the
        // scene.
        if (obj.name == container.name)
        {
            obj.transform.position = new Vector3(container.transform.position.x, container.transform.position.y, 0);
            // Disabling the collider keeps later Physics2D raycasts from hitting the placed item,
            // so it cannot be picked up again.
            obj.GetComponent<Collider2D>().enabled = false;

            AddCount(obj);
        }
    }

    private void CheckCounters(GameObject obj)
    {
        // The equality test plus the flag make each kind show its details once. With
        // toShowDetailsCount 3, the third correct Apple triggers it and the fourth does not.
        if (umbrellasCount == toShowDetailsCount && !isUmbrellasShowed)
        {
            LoadObjectDataToUI(obj);
            isUmbrellasShowed = true;
        }

        if (applesCount == toShowDetailsCount && !isApplesShowed)
        {
            LoadObjectDataToUI(obj);
            isApplesShowed = true;
        }

        if (pearsCount == toShowDetailsCount && !isPearsShowed)
        {
            LoadObjectDataToUI(obj);
            isPearsShowed = true;
        }

        if (toadstoolsCount == toShowDetailsCount && !isToadStoolsShowed)
        {
            LoadObjectDataToUI(obj);
            isToadStoolsShowed = true;
        }

        if (hedgehogsCount == toShowDetailsCount && !isHedgehogsShowed)
        {
            LoadObjectDataToUI(obj);
            isHedgehogsShowed = true;
        }

    }


    void AddCount(GameObject obj)
    {
        // Names other than these five leave every counter unchanged but still reach CheckCounters.
        if (obj.name == "Umbrella")
        {
            umbrellasCount++;
            Debug.Log("Umbrella count: " + umbrellasCount);
        }
        if (obj.name == "Apple")
        {
            applesCount++;
            Debug.Log("Apple count: " + applesCount);
        }
        if (obj.name == "Pear")
        {
            pearsCount++;
            Debug.Log("Pear count: " + pearsCount);
        }
        if (obj.name == "Toadstool")
        {
            toadstoolsCount++;
            Debug.Log("Toadstool count: " + toadstoolsCount);
        }
        if (obj.name == "Hedgehog")
        {
            hedgehogsCount++;
            Debug.Log("Hedgehog count: " + hedgehogsCount);
        }

        CheckCounters(obj);
    }
    void LoadObjectDataToUI(GameObject obj)
    {
        // GetComponentInParent also checks obj itself, so the clip can come from the item or an
        // ancestor.
        var clip = obj.GetComponentInParent<AudioSource>().clip;
        var sprite = obj.GetComponent<SpriteRenderer>().sprite;
        var colorScript = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite, colorScript);
    }



}
