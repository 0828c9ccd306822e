/*
 * Forwards each 2D trigger entry to OnCollision, which starts as a no-op.
 */
using System;
using UnityEngine;

public class DestroyerScript : MonoBehaviour
{
    public Action<GameObject> OnCollision;

    private void Awake()
    {
        OnCollision = (x) => { };
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        OnCollision(other.gameObject);
    }

}
