/*
 * Runs a spawn-and-click exercise. A coroutine repeatedly places a random element prefab in a
 * random window for spawnTime seconds, and each click reported by ExplodeController counts that
 * element's kind and destroys it. When a kind's count equals toShowDetailsCount, that kind is
 * removed from Elements so it stops spawning, and its sound, name, sprite and ColorScript go to
 * the ExerciseUIController. OnClick and the spawner share the Elements list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class TenthQuest : MonoBehaviour
{
    private int batCount;
    private int ghostCount;
    private int pumpkinCount;
    private int scarecrowCount;
    private int skeletonCount;
    private int spiderCount;
    private int witchCount;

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
    public List<GameObject> Windows;
    public List<GameObject> Elements;
    /// <summary>
    /// Set true at the start of OnClick and cleared at its end, within that same call.
    /// </summary>
    private bool isObjectHitted;
    public float spawnTime;

    void Start()
    {
        // Scene lookups replace any injected values. The subscription below needs an
        // ExplodeController in the scene.
        _explodeController = FindObjectOfType<ExplodeController>();
        _destroyerScript = FindObjectOfType<DestroyerScript>();
        _exerciseController = FindObjectOfType<ExerciseUIController>();
        _explodeController.OnClickObject += OnClick;
        QuestObject = GameObject.Find("Scene/TenthExercise");

        StartCoroutine(CreateObject());
    }

    private void OnClick(GameObject obj)
    {
        isObjectHitted = true;
        if (obj.name == "Bat")
        {
            batCount++;
            Debug.Log("Bat count: " + batCount);
            // The count is passed in, so one CheckCounters serves all seven kinds.
            CheckCounters(batCount, obj);
        }
        if (obj.name == "Ghost")
        {
            ghostCount++;
            Debug.Log("Ghost count: " + ghostCount);
            CheckCounters(ghostCount, obj);
        }
        if (obj.name == "Pumpkin")
        {
            pumpkinCount++;
            Debug.Log("Pumpkin count: " + pumpkinCount);
            CheckCounters(pumpkinCount, obj);
        }
        if (obj.name == "Scarecrow")
        {
            scarecrowCount++;
            Debug.Log("Scarecrow count: " + scarecrowCount);
            CheckCounters(scarecrowCount, obj);
        }
        if (obj.name == "Skeleton")
        {
            skeletonCount++;
            Debug.Log("Skeleton count: " + skeletonCount);
            CheckCounters(skeletonCount, obj);
        }
        if (obj.name == "Spider")
        {
            spiderCount++;
            Debug.Log("Spider count: " + spiderCount);
            CheckCounters(spiderCount, obj);
        }
        if (obj.name == "Witch")
        {
            witchCount++;
            Debug.Log("Witch count: " + witchCount);
            CheckCounters(witchCount, obj);
        }

        // Destroy takes effect at the end of the frame, so CheckCounters above could still read
        // obj's components.
        Destroy(obj);

        isObjectHitted = false;
    }

    private void CheckCounters(int count, GameObject obj)
    {
        if (count == toShowDetailsCount)
        {
            // Removes every prefab bearing the clicked kind's name, so the spawner never picks
            // that kind again. For example, with toShowDetailsCount 2, the second Ghost click
            // drops Ghost from Elements.
            Elements.RemoveAll(x => x.name == obj.name);
            LoadObjectDataToUI(obj);
        }
    }

    IEnumerator CreateObject()
    {
        GameObject instance = null;
        while(!isObjectHitted)
        {
            // With Elements empty the loop keeps waiting without spawning. Windows must be
            // non-empty whenever a spawn happens, because Random.Range(0, 0) returns 0 and
            // Windows[0] would then be read.
            if (Elements.Count != 0)
            {
                int index = Random.Range(0, Elements.Count);
                int windowIndex = Random.Range(0, Windows.Count);
                instance = Instantiate(Elements[index], Windows[windowIndex].transform.position, Elements[index].transform.rotation, Windows[windowIndex].transform);
                // Instantiate appends "(Clone)" to the name. Restoring the prefab name lets
                // OnClick's exact name comparisons match.
                instance.name = Elements[index].name;
            }
            yield return new WaitForSeconds(spawnTime);

            // Removes the most recently spawned element once spawnTime has elapsed.
            Destroy(instance);
        }
    }
    private void LoadObjectDataToUI(GameObject obj)
    {
        var clip = obj.GetComponentInParent<AudioSource>().clip;
        var sprite = obj.GetComponent<SpriteRenderer>().sprite;
        var color = obj.GetComponent<ColorScript>();
        _exerciseController.ShowExerciseUI(clip, obj.name, sprite, color);
    }
}
