/*
 * Owns the shared left, right and down buttons and exposes their clicks as replaceable Actions,
 * with Show and Hide to toggle the whole group. Controllers take the buttons over by calling
 * ClearEvents and then subscribing.
 */
using Assets.Scripts.Managers;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class UIInputController : MonoBehaviour
{
    private Button LeftBtn;
    private Button RightBtn;
    private Button DownBtn;

    public Action LeftBtnClick;
    public Action RightBtnClick;
    public Action DownBtnClick;

    private CanvasGroup CG;

    private void Awake()
    {
        CG = GetComponent<CanvasGroup>();

        LeftBtn = transform.Find("UpperPanel/LeftBtn").GetComponent<Button>();
        RightBtn = transform.Find("UpperPanel/RightBtn").GetComponent<Button>();
        DownBtn = transform.Find("DownPanel/DownBtn").GetComponent<Button>();

        ClearEvents();

        // The lambdas read the Action fields when clicked, so later reassignment or clearing takes
        // effect without rewiring the buttons.
        LeftBtn.onClick.AddListener(() => LeftBtnClick());
        RightBtn.onClick.AddListener(() => RightBtnClick());
        DownBtn.onClick.AddListener(() => DownBtnClick());
    }


    /// <summary>
    /// Resetting the Actions to no-ops removes every subscriber, and a click then does nothing.
    /// </summary>
    public void ClearEvents()
    {
        LeftBtnClick = () => { };
        RightBtnClick = () => { };
        DownBtnClick = () => { };
    }

    public void Show()
    {
        CanvasGroupExtension.Show(CG);

    }

    public void Hide()
    {
        CanvasGroupExtension.Hide(CG);

    }



}
