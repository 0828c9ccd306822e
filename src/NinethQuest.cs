/*
 * Checks drag-and-drop matching: an object dropped on a container of the same name snaps onto it
 * and loses its collider. Each such match bumps that name's counter. When a name's counter first
 * equals toShowDetailsCount, the exercise UI is shown once for it, using the just-placed object.
 * Start subscribes AfterRelease to the drag-and-drop controller. AfterRelease, AddCount,
 * CheckCounters and LoadObjectDataToUI then run in that order within one release.
 */
using TMPro;
using UnityEngine;
using Zenject;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Scripts.Managers;
using Assets.Scripts.Controllers;

public class NinethQuest : MonoBehaviour {
    [Inject] InputManager _inputManger;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    [Inject] DragAndDropController _dragAndDrop;
    GameObject QuestObject;

    int acornCount;
    int squirrelsCount;
    int plumCount;
    int leafsCount;
    int rowansCount;

    bool isAcornShowed = false;
    bool isPlumsShowed = false;
    bool isSquirrelShowed = false;
    bool isLeafShowed = false;
    bool isRowanShowed = false;
    
    int endCount = 0;
    public int elementsCount;
    public int toShowDetailsCount;
    
    void Start() {
        _dragAndDrop = GameObject.FindObjectOfType<DragAndDropController>();
        _exerciseController = GameObject.FindObjectOfType<ExerciseUIController>();
        _dragAndDrop.AfterRelease += AfterRelease;         
        QuestObject = GameObject.Find("Scene/NinethExercise");
    }

    void AfterRelease(GameObject obj,GameObject container)
    {
        // Drops onto a container with a different name are ignored entirely, and the object stays
        // where it was released.
        if (obj.name == container.name)
        {
            // x and y come from the container, while z is forced to 0.
            obj.transform.position = new Vector3(container.transform.position.x, container.transform.position.y, 0);            
            // A placed object loses its 2D collider, so 2D physics queries no longer hit it.
            obj.GetComponent<Collider2D>().enabled = false;
            AddCount(obj);            
        }
    }

    void AddCount(GameObject obj) {

        // Names are matched exactly. For example, with toShowDetailsCount 2, the second correctly
        // placed "Plum" makes plumCount 2 and shows the plum data.
        if (obj.name == "Acorn")
        {
            acornCount++;
            Debug.Log("Acorn count: " + acornCount);
        }

        if (obj.name == "Plum")
        {
            plumCount++;
            Debug.Log("Plum count: " + plumCount);
        }
        
        if(obj.name == "Squirrel")
        {
            squirrelsCount++;
            Debug.Log("Squirrel count: " + squirrelsCount);
        }

        if (obj.name == "Leaf")
        {
            leafsCount++;
            Debug.Log("Leaf count: " + leafsCount);
        }

        if (obj.name == "Rowan")
        {
            rowansCount++;
            Debug.Log("Rowan count: " + rowansCount);
        }

        CheckCounters(obj);
    }

    void CheckCounters(GameObject obj) {
  
        // The flags latch, so each name's UI shows once even if its counter later passes the
        // threshold.
        if (acornCount == toShowDetailsCount && !isAcornShowed)
        {
            LoadObjectDataToUI(obj);                         
            isAcornShowed = true;
        }

        if (plumCount == toShowDetailsCount && !isPlumsShowed)
        {
            LoadObjectDataToUI(obj);            
            isPlumsShowed = true;
        }

        if (squirrelsCount == toShowDetailsCount && !isSquirrelShowed)
        {
            LoadObjectDataToUI(obj);            
            isSquirrelShowed = true;
        }

        if (leafsCount == toShowDetailsCount && !isLeafShowed)
        {
            LoadObjectDataToUI(obj);           
            isLeafShowed = true;
        }

        if(rowansCount == toShowDetailsCount && !isRowanShowed)
        {
            LoadObjectDataToUI(obj);            
            isRowanShowed = true;
        }
    }

    void LoadObjectDataToUI(GameObject obj) {
        // The clip comes from obj's own AudioSource and the sprite from its SpriteScript rather
        // than its SpriteRenderer.
        AudioClip clip = obj.GetComponent<AudioSource>().clip;
        Sprite sprite = obj.GetComponent<SpriteScript>().Sprite;
        ColorScript color = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite,color);
    }

    

   
}
