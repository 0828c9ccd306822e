/*
 * Spins this object about the Z axis each frame by decreasing an accumulated angle at
 * rotationSpeed degrees per second.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotatorScript : MonoBehaviour
{
    public List<GameObject> Elements;

    private Vector3 rotationEuler = new Vector3(0, 0, 0);
    public float rotationSpeed = 0;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // The angle is accumulated and rebuilt with Quaternion.Euler each frame, so it keeps
        // growing rather than wrapping.
        rotationEuler += -Vector3.forward * rotationSpeed * Time.deltaTime; ;

        transform.rotation = Quaternion.Euler(rotationEuler);
    }
}
