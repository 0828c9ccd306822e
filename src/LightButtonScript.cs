/*
 * Holds Inspector-editable data for a light button: a color type, a counter, a position and a
 * name. Start caches the CanvasGroup from the same GameObject so other code can reach it through
 * CG.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Assets.Scripts.Controllers;
using Zenject;
using DG.Tweening;

public class LightButtonScript : MonoBehaviour
{
    public enum Type
    {
        RED,
        GREEN,
        YELLOW,
        ORANGE
    }

    public int Counter;

    public Type Color;

    public Vector3 CurrentPosition;

    public string Name;

    public CanvasGroup CG;

    private void Start()
    {
        CG = gameObject.GetComponent<CanvasGroup>();
    }
}
