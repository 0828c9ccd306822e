/*
 * Counts clicks on coloured objects reported by ExplodeController and shows the exercise UI for a
 * colour the first time its click count reaches toShowDetailsCount. Awake subscribes OnClick to
 * the controller's OnClickObject event. Each click increments the counter for obj's name, runs
 * CheckCounters and moves obj to a random x at y 3. When a colour's UI is shown,
 * LoadObjectDataToUI also destroys the clicked object.
 */
using System;
using TMPro;
using UnityEngine;
using Zenject;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Scripts.Managers;
using Assets.Scripts.Controllers;

public class SecondQuest : MonoBehaviour {
    [Inject] InputManager _inputManger;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    [Inject] ExplodeController _explodeController;
    GameObject QuestObject;

    int yellowCount;
    int redCount;
    int greenCount;
    int brownCount;
    int pinkCount;
    int blueCount;
    int blackCount;
    int whiteCount;
    int orangeCount;

    bool isYellowShowed = false;
    bool isRedShowed = false;
    bool isGreenShowed = false;
    bool isBrownShowed = false;
    bool isPinkShowed = false;
    bool isBlueShowed = false;
    bool isBlackShowed = false;
    bool isWhiteShowed = false;
    bool isOrangeShowed = false;
    
    public int toShowDetailsCount;

    /// <summary>
    /// x receives whole numbers from the integer overload of Random.Range.
    /// </summary>
    float x;
    float y;
    float z;

    Vector2 pos;

    void Awake() {
        _explodeController = GameObject.FindObjectOfType<ExplodeController>();
        _exerciseController = GameObject.FindObjectOfType<ExerciseUIController>();
        _explodeController.OnClickObject += OnClick;
        QuestObject = GameObject.Find("Scene/SecondExercise");
    }

    void OnClick(GameObject obj) {
        // This check runs before the counter is raised. A count that already equals the threshold
        // was shown by an earlier click's second check, and its flag blocks a repeat.
        CheckCounters(obj);

        // Names are matched exactly and case-sensitively; other names change no counter.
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

        if(obj.name == "Blue")
        {
            blueCount++;            
            Debug.Log("Blue count: " + blueCount);
        }

        if(obj.name == "Black")
        {
            blackCount++;         
            Debug.Log("Black count: " + blackCount);
        }

        if(obj.name == "White")
        {
            whiteCount++;        
            Debug.Log("White count: " + whiteCount);
        }

        if(obj.name == "Orange")
        {
            orangeCount++;            
            Debug.Log("Orange count: " + orangeCount);
        }

        // The check after the increment is the one that fires. For example, with
        // toShowDetailsCount 4, the fourth "Red" click makes redCount 4 here, shows the red data
        // and destroys obj.
        CheckCounters(obj);

        // The integer Random.Range excludes its upper bound, so x is one of -7 to 4. This runs
        // even when obj was just passed to Destroy, which Unity defers to the end of the frame.
        x = UnityEngine.Random.Range(-7, 5);
        y = 3;
        pos = new Vector2(x,y);
        obj.transform.position = pos;
    }

    void CheckCounters(GameObject obj) {
        if (yellowCount == toShowDetailsCount && !isYellowShowed)
        {
            LoadObjectDataToUI(obj);          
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

        if (whiteCount == toShowDetailsCount && !isWhiteShowed)
        {
            LoadObjectDataToUI(obj);
            isWhiteShowed = true;
        }

        if (orangeCount == toShowDetailsCount && !isOrangeShowed)
        {
            LoadObjectDataToUI(obj);           
            isOrangeShowed = true;
        }
    }

    void LoadObjectDataToUI(GameObject obj) {
        // GetComponentInParent checks obj first, then its ancestors.
        AudioClip clip = obj.GetComponentInParent<AudioSource>().clip;
        Sprite sprite = obj.GetComponent<SpriteRenderer>().sprite;
        ColorScript color = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite, color);
        // A colour's clicked object is removed once its UI is shown; other clicks only relocate
        // it.
        Destroy(obj);
    }
}
