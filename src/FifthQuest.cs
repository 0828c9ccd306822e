/*
 * Runs a traffic-light exercise in which the player taps light buttons until each has been tapped
 * clickCount times. Once the finished buttons' counts add up to toShowDetailsCount, the big light
 * switches and the cars react. Taps arrive through InputManager.OnPressLeft, which Start replaces
 * with OnClick. ShowLightsAndMoveFix swaps the displayed light and the set of tappable buttons,
 * cycling red, green, yellow, green, red. MoveCars and MoveCar spawn pairs of cars that drive
 * across; cars spawned while isLightsShowing is true stop at a fixed x and wait for it to turn
 * false. The isCarCreated and isLightsShowing flags are shared by all these coroutines.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using Zenject;

public class FifthQuest : MonoBehaviour
{
    [Inject] InputManager _inputManger;
    [Inject] SceneManager _sceneManager;
    [Inject] ExerciseUIController _exerciseController;
    [Inject] DragAndDropController _dragAndDrop;

    GameObject Lights;
    GameObject QuestObject;
    public GameObject Fix1;
    public GameObject Fix2;
    public GameObject GreenLight;
    public GameObject RedLight;
    public GameObject YellowLight;
    public GameObject Clickable;
    public GameObject RedLights;
    public GameObject YellowLights;
    public GameObject GreenLights;
    /// <summary>
    /// The currently spawned set of tappable buttons, replaced on each light change.
    /// </summary>
    GameObject CurrentClikableLighths;
    int greenCount;
    int redCount;
    int yellowCount;
    bool isGreenShowed;
    bool isRedShowed;
    bool isYellowShowed;
    public int toShowDetailsCount;
    public int clickCount;

    /// <summary>
    /// Sum of the Counter values of buttons that reached clickCount. It is compared with
    /// toShowDetailsCount and reset to 0 when a light change fires.
    /// </summary>
    int clickedLightCount;
    public int lightLifeTime;
    public int fixDriveSpeed;
    bool isLightsShowing;
    public float carSpawnDelay;
    bool isCarCreated;

    GameObject light;
    GameObject yellowLight;
    /// <summary>
    /// isRed picks the button set offered after the next green light: true gives RedLights, false
    /// gives YellowLights.
    /// </summary>
    bool isLightDestroyed = true, isRed = true;
    // Use this for initialization
    void Start()
    {
        _exerciseController = FindObjectOfType<ExerciseUIController>();
        _inputManger = FindObjectOfType<InputManager>();
        // Plain assignment replaces any other OnPressLeft handler while this quest exists.
        _inputManger.OnPressLeft = OnClick;
        QuestObject = GameObject.Find("Scene/FifthExercise");
        Lights = GameObject.Find("FifthExercise/Lights");
        Clickable = GameObject.Find("FifthExercise/Clickable");
        // The exercise starts with the green light displayed and red buttons tappable.
        CurrentClikableLighths = Instantiate(RedLights, Clickable.transform);
        light = Instantiate(GreenLight, Lights.transform);
        StartCoroutine(MoveCars());
    }
    void OnClick(Vector2 vector, GameObject obj)
    {
        // Every collider the press raycast can hit is expected to carry LightButtonScript. The
        // three colour branches below differ only in the colour they test.
        var lightscript = obj.GetComponent<LightButtonScript>();
        if (lightscript.Color == LightButtonScript.Type.RED)
        {
            // The button jumps back to its stored CurrentPosition height with power 1 and one
            // bounce, over 0.6 s.
            obj.transform.DOJump(new Vector3(obj.transform.position.x, lightscript.CurrentPosition.y), 1, 1, 0.6f);

            lightscript.Counter++;
            lightscript.GetComponentInChildren<TextMeshPro>().text = lightscript.Counter.ToString();
            // With clickCount 3 and toShowDetailsCount 6, two buttons each tapped three times add
            // 3 + 3 = 6 and trigger the light change. Disabling the collider stops further taps on
            // a finished button.
            if (lightscript.Counter == clickCount)
            {
                clickedLightCount += lightscript.Counter;
                obj.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        if (lightscript.Color == LightButtonScript.Type.YELLOW)
        {
            obj.transform.DOJump(new Vector3(obj.transform.position.x, lightscript.CurrentPosition.y), 1, 1, 0.6f);

            lightscript.Counter++;
            lightscript.GetComponentInChildren<TextMeshPro>().text = lightscript.Counter.ToString();
            if (lightscript.Counter == clickCount)
            {
                clickedLightCount += lightscript.Counter;
                obj.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        if (lightscript.Color == LightButtonScript.Type.GREEN)
        {
            obj.transform.DOJump(new Vector3(obj.transform.position.x, lightscript.CurrentPosition.y), 1, 1, 0.6f);

            lightscript.Counter++;
            lightscript.GetComponentInChildren<TextMeshPro>().text = lightscript.Counter.ToString();
            if (lightscript.Counter == clickCount)
            {
                clickedLightCount += lightscript.Counter;
                obj.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        StartCoroutine(CheckCounters(obj));

    }

    IEnumerator CheckCounters(GameObject obj)
    {
        var light = obj.GetComponent<LightButtonScript>();
        // The colour of the last tapped button picks the branch. The total is reset to 0 first, so
        // the same sum cannot trigger again.
        if (clickedLightCount == toShowDetailsCount && light.Color == LightButtonScript.Type.GREEN)
        {
            clickedLightCount = 0;
            LoadObjectDataToUI(obj);
            StartCoroutine(ShowLightsAndMoveFix(obj));
            isGreenShowed = true;
        }

        if (clickedLightCount == toShowDetailsCount && light.Color == LightButtonScript.Type.RED)
        {
            clickedLightCount = 0;
            LoadObjectDataToUI(obj);
            StartCoroutine(ShowLightsAndMoveFix(obj));
            isRedShowed = true;
        }

        if (clickedLightCount == toShowDetailsCount && light.Color == LightButtonScript.Type.YELLOW)
        {
            clickedLightCount = 0;
            LoadObjectDataToUI(obj);
            StartCoroutine(ShowLightsAndMoveFix(obj));
            isYellowShowed = true;
        }

        // Nothing follows this wait; it only keeps the coroutine alive until a green change has
        // happened.
        yield return new WaitUntil(() => isGreenShowed);
    }


    void LoadObjectDataToUI(GameObject obj)
    {
        // The label comes from LightButtonScript.Name rather than the GameObject name.
        var name = obj.GetComponent<LightButtonScript>().Name;
        var clip = obj.GetComponentInParent<AudioSource>().clip;
        var sprite = obj.GetComponent<SpriteRenderer>().sprite;
        var colorScript = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, name, sprite, colorScript);
    }

    IEnumerator MoveCars()
    {

        // The flag is read only after each wait, so one more pair can spawn after a light change
        // sets it.
        while (!isLightsShowing)
        {
            StartCoroutine(MoveCar(Fix1, -11, 4.7f));
            StartCoroutine(MoveCar(Fix2, 11, -2.75f));

            // fixDriveSpeed serves both as the spawn interval and as the drive duration, in
            // seconds.
            yield return new WaitForSeconds(fixDriveSpeed);
        }
        
    }

    IEnumerator ShowLightsAndMoveFix(GameObject obj)
    {
        isLightsShowing = true;
        var lightobj = obj.GetComponent<LightButtonScript>();
        // Red shows the red light, offers green buttons and sends a pair of cars that stop at
        // their stop positions.
        if (lightobj.Color == LightButtonScript.Type.RED)
        {
            Destroy(light);
            light = Instantiate(RedLight, Lights.transform);
            Destroy(CurrentClikableLighths);
            CurrentClikableLighths = Instantiate(GreenLights, Clickable.transform);

            isLightsShowing = true;
            // isCarCreated is a single flag for all cars, so it turns false as soon as any one car
            // finishes.
            yield return new WaitUntil(() => !isCarCreated);
            StartCoroutine(MoveCar(Fix1, -11, 4.7f));
            StartCoroutine(MoveCar(Fix2, 11, -2.75f));
            // The next green change will offer yellow buttons.
            isRed = false;
        }
        if (lightobj.Color == LightButtonScript.Type.YELLOW)
        {
            Destroy(light);
            // The yellow light is kept in yellowLight, which the green branch destroys.
            yellowLight = Instantiate(YellowLight, Lights.transform);
            Destroy(CurrentClikableLighths);
            CurrentClikableLighths = Instantiate(GreenLights, Clickable.transform);

            isLightsShowing = true;
            yield return new WaitUntil(() => !isCarCreated);
            StartCoroutine(MoveCar(Fix1, -11, 4.7f));
            StartCoroutine(MoveCar(Fix2, 11, -2.75f));
            isRed = true;
        }
        if (lightobj.Color == LightButtonScript.Type.GREEN)
        {
            Destroy(light);
            Destroy(yellowLight);
            light = Instantiate(GreenLight, Lights.transform);
            Destroy(CurrentClikableLighths);

            // After red sets isRed false, this green offers YellowLights. After yellow sets it
            // true, the next green offers RedLights.
            if (isRed)
            {
                CurrentClikableLighths = Instantiate(RedLights, Clickable.transform);
            }
            else{
                CurrentClikableLighths = Instantiate(YellowLights, Clickable.transform);
            }

            // Clearing the flag releases cars waiting in MoveCar and lets the restarted MoveCars
            // loop keep spawning.
            isLightsShowing = false;
            yield return new WaitUntil(() => !isCarCreated);
            StartCoroutine(MoveCars());

        }
    }

    IEnumerator MoveCar(GameObject obj, float endX, float stopX)
    {
        isCarCreated = true;
        var car = Instantiate(obj, QuestObject.transform);
        // Only cars spawned while lights are showing stop at stopX, and they wait there until
        // isLightsShowing turns false.
        if (isLightsShowing == true)
        {
            car.transform.DOMove(new Vector3(stopX, obj.transform.position.y), fixDriveSpeed) ;
            yield return new WaitUntil(() => isLightsShowing == false);
        }

        // Both moves keep the prefab's y and a z of 0. Fix1 heads toward x -11 and Fix2 toward x
        // 11.
        car.transform.DOMove(new Vector3(endX, obj.transform.position.y), fixDriveSpeed);
        yield return new WaitForSeconds(fixDriveSpeed);
        // The car is destroyed once the drive time has elapsed; the two-second wait afterwards has
        // no further effect.
        Destroy(car);
        isCarCreated = false;
        yield return new WaitForSeconds(2);

    }
}
