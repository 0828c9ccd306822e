using UnityEngine;

/// <summary>
/// Holds no logic; both Unity message methods are empty.
/// </summary>
public class FixScript : MonoBehaviour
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
