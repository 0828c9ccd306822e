using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker type: ExerciseUIController finds the word card's Image through this component.
/// </summary>
public class CharacterImage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
