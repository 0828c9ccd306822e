/*
 * Spawns random coloured objects from Elements at y 7, up to leafCount at a time. Clicks reported
 * by ExplodeController count each colour, and a DestroyerScript collision spawns a replacement and
 * destroys the object. Whenever a colour's clicks reach toShowDetailsCount, the exercise UI is
 * shown and that counter restarts, so the UI can repeat. OnClick, CheckCounters and CreateObject
 * share leafCountOnScene and isObjectCreated to decide how many objects to spawn per click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using System.Linq;

public class SeventhQuest : MonoBehaviour {
    [Inject] InputManager _inputManger;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    [Inject] ExplodeController _explodeController;
    [Inject] DestroyerScript _destroyerScript;
    public int toShowDetailsCount;
    GameObject QuestObject;
    public GameObject Spawner;
    /// <summary>
    /// Prefabs to spawn from; an empty list stops all spawning in CreateObject and OnCollision.
    /// </summary>
    public List<GameObject> Elements;
    GameObject Scene;
    public GameObject Particle;

    int yellowCount;
    int redCount;
    int greenCount;
    int brownCount;
    int pinkCount;
    int blueCount;
    int blackCount;
    int purpleCount;
    int orangeCount;

    bool isYellowShowed = false;
    bool isRedShowed = false;
    bool isGreenShowed = false;
    bool isBrownShowed = false;
    bool isPinkShowed = false;
    bool isBlueShowed = false;
    bool isBlackShowed = false;
    bool isPurpleShowed = false;
    bool isOrangeShowed = false;
    public int leafCount;
    /// <summary>
    /// CreateObject adds one per spawn and OnClick removes one per click; OnCollision leaves it
    /// unchanged.
    /// </summary>
    int leafCountOnScene;
    /// <summary>
    /// Set by CheckCounters when it has already spawned, so OnClick skips its own spawn for that
    /// click.
    /// </summary>
    bool isObjectCreated = false;
    void Start() {
        _explodeController = GameObject.FindObjectOfType<ExplodeController>();
        _destroyerScript = GameObject.FindObjectOfType<DestroyerScript>();
        _exerciseController = GameObject.FindObjectOfType<ExerciseUIController>();
        _explodeController.OnClickObject += OnClick;
        _destroyerScript.OnCollision += OnCollision;
        QuestObject = GameObject.Find("Scene/SeventhExercise");        
        CreateObject();
    }

    /// <summary>
    /// Spawns before destroying obj.
    /// </summary>
    void OnCollision(GameObject obj) {
        if (Elements.Count!=0)
        {
            CreateObject();
        }        
        Destroy(obj);
    }

    void CreateObject() {
        if (Elements.Count != 0)
        {
            // The integer Random.Range excludes its maximum, so rand is a valid index and x lies
            // from -6 to 5.
            var rand = UnityEngine.Random.Range(0, Elements.Count);
            var leaf = Instantiate(Elements[rand], new Vector2(UnityEngine.Random.Range(-6, 6), 7), new Quaternion(), QuestObject.transform);
            // Renaming drops the "(Clone)" suffix that Instantiate adds, so OnClick's name checks
            // match the prefab names.
            leaf.name = Elements[rand].name;
            leafCountOnScene++;
            // The recursion refills the scene. For example, leafCount 5 with nothing on scene
            // gives five spawns from one call. When the count is already at or above leafCount -
            // 1, a call spawns exactly one object.
            if (leafCountOnScene < leafCount)
            {
                CreateObject();
            }
        }
    }

    void OnClick(GameObject obj) {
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

        // Destroy is deferred to the end of the frame, so ShowParticle and CheckCounters below can
        // still read obj's transform and components.
        Destroy(obj);
        leafCountOnScene--;
        // The coroutine reads obj's position and rotation before its first yield, so within this
        // click.
        StartCoroutine(ShowParticle(obj));
        CheckCounters(obj);        
        // When no threshold was hit, this spawns the replacement for the clicked object.
        if (!isObjectCreated)
        {
            CreateObject();
        }
        
    }

    IEnumerator ShowParticle(GameObject obj) {
        // The particle is not parented and is removed after 2 seconds.
        var particle = Instantiate(Particle, obj.transform.position, obj.transform.rotation);
        yield return new WaitForSeconds(2f);
        Destroy(particle);
    }

    /// <summary>
    /// Here the counter is reset to 0 on a match, so the UI repeats. For example, with
    /// toShowDetailsCount 3, the 3rd and the 6th yellow clicks both show it.
    /// </summary>
    void CheckCounters(GameObject obj) {
        if (yellowCount == toShowDetailsCount)
        {
            yellowCount = 0;
            LoadObjectDataToUI(obj);
            isYellowShowed = true;
            // Each match spawns an object and sets isObjectCreated, so OnClick does not spawn
            // another for the same click.
            CreateObject();
            isObjectCreated = true;
        }

        if (redCount == toShowDetailsCount)
        {
            redCount = 0;
            LoadObjectDataToUI(obj);
            isRedShowed = true;
            CreateObject();
            isObjectCreated = true;
        }

        if (greenCount == toShowDetailsCount)
        {
            greenCount = 0;
            LoadObjectDataToUI(obj);
            isGreenShowed = true;
            CreateObject();
            isObjectCreated = true;
        }

        if (orangeCount == toShowDetailsCount)
        {
            orangeCount = 0;
            LoadObjectDataToUI(obj);
            isOrangeShowed = true;
            CreateObject();
            isObjectCreated = true;
        }

        if (blackCount == toShowDetailsCount)
        {
            blackCount = 0;
            LoadObjectDataToUI(obj);
            isBlackShowed = true;
            CreateObject();
            isObjectCreated = true;
        }

        if (purpleCount == toShowDetailsCount)
        {
            purpleCount = 0;
            LoadObjectDataToUI(obj);
            isPurpleShowed = true;
            CreateObject();
            isObjectCreated = true;
        }
        
        if (pinkCount == toShowDetailsCount)
        {
            pinkCount = 0;
            LoadObjectDataToUI(obj);
            isPinkShowed = true;
            CreateObject();
            isObjectCreated = true;
        }

        if (brownCount == toShowDetailsCount)
        {
            brownCount = 0;
            LoadObjectDataToUI(obj);
            isBrownShowed = true;
            CreateObject();
            isObjectCreated = true;
        }

        if (blueCount == toShowDetailsCount)
        {
            blueCount = 0;
            LoadObjectDataToUI(obj);
            isBlueShowed = true;
            CreateObject();
            isObjectCreated = true;
        }
    }

    void LoadObjectDataToUI(GameObject obj) {
        AudioClip clip = obj.GetComponent<AudioSource>().clip;
        Sprite sprite = obj.GetComponent<SpriteRenderer>().sprite;
        ColorScript color = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite, color);
    }
}
