/*
 * Runs a falling-objects exercise. Random colour prefabs drop from above under gravity, clicks
 * reported by ExplodeController count each colour, and objects reaching the DestroyerScript are
 * replaced. CreateObject spawns objects until fixCountOnScene, which spawning raises and clicking
 * lowers, reaches fixCount. When a colour's click count equals toShowDetailsCount, its details are
 * shown once on the ExerciseUIController, the colour is removed from Elements, and a replacement
 * of another colour is spawned. Three settings buttons change the gravity scale given to objects
 * spawned afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class ThirdQuest : MonoBehaviour
{
    [Inject]
    InputManager _inputManger;

    [Inject]
    private SceneManager _sceneManager;

    [Inject]
    private ExerciseUIController _exerciseController;

    [Inject]
    private ExplodeController _explodeController;

    [Inject]
    private DestroyerScript _destroyerScript;
    public int toShowDetailsCount;
    private GameObject QuestObject;
    public GameObject Spawner;
    public List<GameObject> Elements;
    private int yellowCount;
    private int redCount;
    private int greenCount;
    private int brownCount;
    private int pinkCount;
    private int blueCount;
    private int blackCount;
    private int whiteCount;
    private int orangeCount;

    private GameObject Scene;
    public GameObject Particle;

    private bool isYellowShowed;
    private bool isRedShowed;
    private bool isGreenShowed;
    private bool isBrownShowed;
    private bool isPinkShowed;
    private bool isBlueShowed;
    private bool isBlackShowed;
    private bool isWhiteShowed;
    private bool isOrangeShowed;

    /// <summary>
    /// Target number of objects in the air. CreateObject recurses until fixCountOnScene reaches it.
    /// </summary>
    public int fixCount;
    private int fixCountOnScene;

    /// <summary>
    /// Set by CheckCounters once it has spawned a replacement, so OnClick does not spawn a second
    /// one for the same click.
    /// </summary>
    private bool isObjectCreated;

    /// <summary>
    /// Gravity scale copied into each new object's Rigidbody2D, so objects already falling keep the
    /// value they were spawned with. The default of 1 equals the high setting.
    /// </summary>
    private float ObjectsFallingSpeed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        _explodeController = FindObjectOfType<ExplodeController>();
        _destroyerScript = FindObjectOfType<DestroyerScript>();
        _exerciseController = FindObjectOfType<ExerciseUIController>();
        _explodeController.OnClickObject += OnClick;
        _destroyerScript.OnCollision += OnCollision;
        QuestObject = GameObject.Find("Scene/ThirdExercise");
        _exerciseController.ShowSettingsButtons(true);
        // The speed handlers are added only after this call, so it cannot remove them.
        _exerciseController.ClearSettingsButtonsEvents();
        _exerciseController.LowButtonAction += SetLowSpeed;
        _exerciseController.MediumButtonAction += SetMediumSpeed;
        _exerciseController.HighButtonAction += SetHighSpeed;
        CreateObject();
    }

    private void SetHighSpeed()
    {
        ObjectsFallingSpeed = 1f;
    }

    private void SetMediumSpeed()
    {
        ObjectsFallingSpeed = 0.35f;
    }

    private void SetLowSpeed()
    {
        ObjectsFallingSpeed = 0.15f;
    }

    private void OnCollision(GameObject obj)
    {
        // OnCollision does not lower fixCountOnScene, so this replacement raises it by one.
        // Because CreateObject checks the limit after incrementing, it still spawns one object
        // when the count is already at fixCount.
        if (Elements.Count != 0)
        {
            CreateObject();
        }

        Destroy(obj);
    }

    private void CreateObject()
    {
        if (Elements.Count != 0)
        {
            int index = Random.Range(0, Elements.Count);
            // The spawn x is uniform in [-7.5, 7.5] at height 7, and the object is parented to the
            // exercise root.
            var instance = Instantiate(Elements[index], new Vector3(Random.Range(-7.5f, 7.5f), 7), new Quaternion(), QuestObject.transform);
            // Instantiate appends "(Clone)", and OnClick matches exact names, so the prefab name
            // is restored here.
            instance.name = Elements[index].name;
            instance.GetComponent<Rigidbody2D>().gravityScale = ObjectsFallingSpeed;
            fixCountOnScene++;
            // Recursion stops once the increment reaches fixCount. For example, fixCount 3
            // starting from 0 spawns three objects, with counts 1, 2 and 3.
            if (fixCountOnScene < fixCount)
            {
                CreateObject();
            }
        }
    }

    private void OnClick(GameObject obj)
    {
        isObjectCreated = false;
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
        if (obj.name == "White")
        {
            whiteCount++;
            Debug.Log("White count: " + whiteCount);
        }
        if (obj.name == "Orange")
        {
            orangeCount++;
            Debug.Log("Orange count: " + orangeCount);
        }

        // Destroy is deferred to the end of the frame, so ShowParticle and CheckCounters below can
        // still read obj's transform and components.
        Destroy(obj);
        fixCountOnScene--;


        // A coroutine runs synchronously up to its first yield, so the particle is created now,
        // before obj is gone.
        StartCoroutine(ShowParticle(obj));
        CheckCounters(obj);
        // Spawns one replacement for the clicked object unless CheckCounters already did.
        if (!isObjectCreated)
        {
            CreateObject();
        }
    }

    IEnumerator ShowParticle(GameObject obj)
    {
        // The particle is not parented to obj, so it outlives obj and is removed after three
        // seconds of scaled time.
        GameObject particle = Instantiate(Particle, obj.transform.position, obj.transform.rotation);

        yield return new WaitForSeconds(3);

        Destroy(particle);
    }

    private void CheckCounters(GameObject obj)
    {
        // Each colour triggers once: the shown flag blocks repeats, and removal from Elements
        // stops further spawns. For example, with toShowDetailsCount 5 the fifth Red click shows
        // Red's details.
        if (yellowCount == toShowDetailsCount && !isYellowShowed)
        {
            LoadObjectDataToUI(obj);
            isYellowShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            // Called after RemoveAll, so the replacement comes from the remaining colours. If
            // Elements is now empty, nothing spawns.
            CreateObject();
            isObjectCreated = true;
        }
        if (redCount == toShowDetailsCount && !isRedShowed)
        {
            LoadObjectDataToUI(obj);
            isRedShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
        if (greenCount == toShowDetailsCount && !isGreenShowed)
        {
            LoadObjectDataToUI(obj);
            isGreenShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
        if (brownCount == toShowDetailsCount && !isBrownShowed)
        {
            LoadObjectDataToUI(obj);
            isBrownShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
        if (pinkCount == toShowDetailsCount && !isPinkShowed)
        {
            LoadObjectDataToUI(obj);
            isPinkShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
        if (blueCount == toShowDetailsCount && !isBlueShowed)
        {
            LoadObjectDataToUI(obj);
            isBlueShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
        if (blackCount == toShowDetailsCount && !isBlackShowed)
        {
            LoadObjectDataToUI(obj);
            isBlackShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
        if (whiteCount == toShowDetailsCount && !isWhiteShowed)
        {
            LoadObjectDataToUI(obj);
            isWhiteShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
        if (orangeCount == toShowDetailsCount && !isOrangeShowed)
        {
            LoadObjectDataToUI(obj);
            isOrangeShowed = true;
            Elements.RemoveAll(x => x.name == obj.name);
            CreateObject();
            isObjectCreated = true;
        }
    }
    private void LoadObjectDataToUI(GameObject obj)
    {
        // obj must have an AudioSource on itself or an ancestor and a SpriteRenderer of its own,
        // since both lookups are dereferenced directly.
        var clip = obj.GetComponentInParent<AudioSource>().clip;
        var sprite = obj.GetComponent<SpriteRenderer>().sprite;
        var color = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite, color);
    }
}
