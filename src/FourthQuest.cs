/*
 * Runs a traffic-light exercise in which the player clicks light buttons until each button's
 * counter reaches clickCount. When the summed finished clicks equal toShowDetailsCount, the
 * exercise UI is shown and the scene switches state. In the red state cars keep spawning; in the
 * green state the Fix object walks round trips while cars hold. Start builds the red state and
 * starts MoveCars, and OnClick feeds CheckCounters. CheckCounters' green branch starts
 * ShowGreenLightsAndMoveFix, and its orange branch ends that walk. The coroutines coordinate only
 * through the shared flags isFixMoving, isCarsMoving, isRedShowed and isGreenShowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zenject;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using static LightButtonScript;

public class FourthQuest : MonoBehaviour {
    [Inject] InputManager _inputManger;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    [Inject] DragAndDropController _dragAndDrop;
    GameObject Lights;
    GameObject QuestObject;
    GameObject CarObject;
    GameObject Clickable;
    public GameObject Fix;
    public GameObject GreenLight;
    public GameObject RedLight;
    public GameObject Car1;
    public GameObject Car2;
    public GameObject Car3;
    public GameObject Car4;
    public GameObject RedLights;
    public GameObject GreenLights;
    public Sprite frontFix;
    public Sprite backFix;
    GameObject currentLight;

    /// <summary>
    /// isGreenShowed gates the Fix walk inside ShowGreenLightsAndMoveFix, and isRedShowed ends that
    /// walk's loop; CheckCounters sets both.
    /// </summary>
    bool isGreenShowed = true;
    bool isRedShowed = false;

    public int toShowDetailsCount;
    public int clickCount;
    /// <summary>
    /// Sum of the Counter values of buttons that reached clickCount, so it grows in steps of
    /// clickCount. For example, clickCount 3 and toShowDetailsCount 6 means two buttons clicked
    /// three times each.
    /// </summary>
    int clickedLightCount;
    public int lightLifeTime;
    public int fixWalkTime;
    /// <summary>
    /// carMoveSpeed is used as a tween duration and a wait in seconds, not as a speed.
    /// </summary>
    public float carMoveSpeed;
    public float carSpawnDelay;
    /// <summary>
    /// isFixMoving true ends MoveCars after its current cycle and makes newly spawned cars halt.
    /// isCarsMoving is true while MoveCars' loop runs.
    /// </summary>
    bool isFixMoving = false;
    bool isCarsMoving;
    GameObject CurrentClikableLighths;
    void Start() {
        _exerciseController = GameObject.FindObjectOfType<ExerciseUIController>();
        _inputManger = GameObject.FindObjectOfType<InputManager>();
        // Assigned with = rather than +=.
        _inputManger.OnPressLeft = OnClick;        
        QuestObject = GameObject.Find("Scene/FourthExercise");
        Fix = GameObject.FindObjectOfType<FixScript>().gameObject;
        Lights = GameObject.Find("FourthExercise/Lights");
        CarObject = GameObject.Find("FourthExercise/Cars");
        Clickable = GameObject.Find("FourthExercise/Clickable");
        // Initial state: green clickable buttons under Clickable and a red light under Lights.
        CurrentClikableLighths = Instantiate(GreenLights, Clickable.transform);
        currentLight = Instantiate(RedLight, Lights.transform);
        StartCoroutine(MoveCars());
    }

    void OnClick(Vector2 vector, GameObject obj) {
        var lightObj = obj.GetComponent<LightButtonScript>();
             

        if (lightObj.Color == LightButtonScript.Type.ORANGE)
        {
            // Jumps back to the button's stored y at its current x, with height 0.8 over 0.5
            // seconds.
            obj.transform.DOJump(new Vector3(obj.transform.position.x, lightObj.CurrentPosition.y), 0.8f, 1, 0.5f);
            lightObj.Counter++;
            lightObj.GetComponentInChildren<TextMeshPro>().text = lightObj.Counter.ToString();

            // Disabling the collider freezes the button once it reaches clickCount, so each button
            // adds to the total once.
            if (lightObj.Counter == clickCount)
            {
                clickedLightCount += lightObj.Counter;
                obj.GetComponent<BoxCollider2D>().enabled = false;
            }
            
        }

        if (lightObj.Color == LightButtonScript.Type.GREEN)
        {
            obj.transform.DOJump(new Vector3(obj.transform.position.x, lightObj.CurrentPosition.y), 0.8f, 1, 0.5f);
            lightObj.Counter++;
            lightObj.GetComponentInChildren<TextMeshPro>().text = lightObj.Counter.ToString();
    
            if (lightObj.Counter == clickCount)
            {
                clickedLightCount += lightObj.Counter;
                obj.GetComponent<BoxCollider2D>().enabled = false;
            }
        } 

        StartCoroutine(CheckCounters(obj));      
    }

    /// <summary>
    /// A coroutine so the orange branch can wait for the Fix walk to finish before rebuilding the
    /// red state.
    /// </summary>
    IEnumerator CheckCounters(GameObject obj) {
        var light = obj.GetComponent<LightButtonScript>();

        if (clickedLightCount == toShowDetailsCount && light.Color == LightButtonScript.Type.GREEN)
        {
            clickedLightCount = 0;
            // isRedShowed false keeps the Fix walk loop running, and isGreenShowed true lets each
            // pass of that loop walk.
            isRedShowed = false;
            isGreenShowed = true;
            light.Counter = 0;
            Destroy(currentLight);
            LoadObjectDataToUI(obj);
            StartCoroutine(ShowGreenLightsAndMoveFix(obj));            
        }

        if (clickedLightCount == toShowDetailsCount && light.Color == LightButtonScript.Type.ORANGE)
        {
            clickedLightCount = 0;
            // Setting isRedShowed makes the Fix loop exit after its current round trip. The wait
            // below releases once that coroutine clears isFixMoving, and only then are the green
            // buttons and the red light restored.
            isRedShowed = true;            
            light.Counter = 0;
            LoadObjectDataToUI(obj);
            yield return new WaitUntil(() => isFixMoving == false);
            Destroy(CurrentClikableLighths);
            CurrentClikableLighths = Instantiate(GreenLights, Clickable.transform);
            Destroy(currentLight);            
            currentLight = Instantiate(RedLight, Lights.transform);            
        }
    }

  

    void LoadObjectDataToUI(GameObject obj) {
        // The UI title comes from LightButtonScript.Name rather than the GameObject name.
        var name = obj.GetComponent<LightButtonScript>().Name;
        AudioClip clip = obj.GetComponentInParent<AudioSource>().clip;
        Sprite sprite = obj.GetComponent<SpriteRenderer>().sprite;
        ColorScript color = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, name, sprite, color);
    }

    #region ExtraFunctions

    IEnumerator MoveCars() {
        // Each cycle spawns Car1, then Car3, carSpawnDelay seconds apart. The condition is checked
        // only at cycle start, so a cycle already under way finishes both waits before
        // isCarsMoving is cleared.
        while (isFixMoving == false)
        {
            isCarsMoving = true;
            StartCoroutine(MoveCar(Car1, 11,-2.75f));
            yield return new WaitForSeconds(carSpawnDelay);
            StartCoroutine(MoveCar(Car3, -11, 4.6f));
            yield return new WaitForSeconds(carSpawnDelay);
        }

        isCarsMoving = false;
    }
    IEnumerator ShowGreenLightsAndMoveFix(GameObject obj) {
        var lightObj = obj.GetComponent<LightButtonScript>();
        
        if (lightObj.Color == LightButtonScript.Type.GREEN)
        {
            Destroy(CurrentClikableLighths);
            Destroy(currentLight);
            currentLight = Instantiate(GreenLight, Lights.transform);
            CurrentClikableLighths = Instantiate(RedLights, Clickable.transform);            
            
            while (isRedShowed == false)
            {
                // Setting isFixMoving ends MoveCars' loop, and the next line waits for that loop
                // to report stopped, so no new car cycle starts during the walk.
                isFixMoving = true;
                yield return new WaitUntil(() => isCarsMoving == false);

                if (isGreenShowed)
                {
                    // A round trip of fixWalkTime seconds each way. Fix goes down to (1,-4) with
                    // its front sprite, then up to (1,-0.2) with backFix at sortingOrder 2. After
                    // that the front sprite and order 0 are restored.
                    Fix.transform.DOMove(new Vector3(1, -4, 1), fixWalkTime);
                    yield return new WaitForSeconds(fixWalkTime);
                    SpriteRenderer fixSprite = Fix.GetComponent<SpriteRenderer>();
                    fixSprite.sortingOrder = 2;
                    fixSprite.sprite = backFix;
                    Fix.transform.DOMove(new Vector3(1, -0.2f, 1), fixWalkTime);
                    yield return new WaitForSeconds(fixWalkTime);
                    fixSprite.sortingOrder = 0;
                    fixSprite.sprite = frontFix;                
                }                
            }
            isGreenShowed = false;
        }
        
        // Clearing isFixMoving releases held cars and the waiting orange branch of CheckCounters;
        // new cars start only after the previous MoveCars has stopped.
        isFixMoving = false;
        yield return new WaitUntil(() => isCarsMoving == false);
        StartCoroutine(MoveCars());

    }    

    IEnumerator MoveCar(GameObject obj,float endX,float stopX) {
        var car = Instantiate(obj, CarObject.transform);
        // The check is made once, at spawn. For example, a Car3 spawned after isFixMoving turned
        // true during the carSpawnDelay wait first drives to x 4.6 and waits. A car that was
        // already under way drives straight on to its end.
        if (isFixMoving)
        {
            car.transform.DOMove(new Vector3(stopX, obj.transform.position.y), carMoveSpeed);
            yield return new WaitUntil(() => isFixMoving == false);            
        }
        // y is taken from the prefab, not the instance, and the car is destroyed after the same
        // duration as this tween.
        car.transform.DOMove(new Vector3(endX, obj.transform.position.y), carMoveSpeed);
        yield return new WaitForSeconds(carMoveSpeed);
        Destroy(car);
    }
    #endregion
}
