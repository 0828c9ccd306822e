using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PronunciationScript : MonoBehaviour
{
    /// <summary>
    /// Filled by Zenject from the container.
    /// </summary>
    [Inject]
    private ExerciseUIController _exerciseController;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
