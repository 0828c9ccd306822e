/*
 * Plays an introduction slideshow from IntroList. StartIntroduction shows the first slide, and the
 * shared arrow buttons then step forward, back or replay. StateChange animates each change, and
 * the Started flag blocks arrow input while it runs. StopIntroduction resets Counter to -1 and
 * hides the panels. Awake re-registers the shared arrow events, taking them from
 * ExerciseUIController.
 */
using Assets.Scripts.Managers;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class IntroductionController : MonoBehaviour
{
    [SerializeField]
    public List<IntrodcutionModel> IntroList;

    private Animator animator;
    private GameObject IntroductionPanel;
    private TextMeshProUGUI EngTxt;
    private TextMeshProUGUI PLTxt;
    private AudioSource Audio;
    private Image img;
    private CanvasGroup ContainerCG;
    private CanvasGroup IntroductionCG;
    private CanvasGroup ActionUIPanelCG;
    private CanvasGroup FadeInOutCG;
    private CanvasGroup StopIntroductionCG;
    private CanvasGroup NavigateBtnsCG;
    private Image FadeInOutImg;

    /// <summary>
    /// While this is true, NextState and PrevState ignore input. StateChange clears it once its
    /// final audio starts.
    /// </summary>
    private bool Started = false;
    /// <summary>
    /// This is the index into IntroList, and -1 means no slide is shown.
    /// </summary>
    public int Counter = -1;

    [Inject]
    public UIInputController uiInputController;
    [Inject]
    public SceneManager sceneManager;

    private void Awake()
    {
        // These lookups replace whatever the injector assigned to the two fields.
        uiInputController = FindObjectOfType<UIInputController>();
        sceneManager = FindObjectOfType<SceneManager>();

        IntroductionPanel = GameObject.Find("IntroductionPanel");
        animator = IntroductionPanel.GetComponentInChildren<Animator>();
        PLTxt = IntroductionPanel.transform.Find("Container/PLTxt").GetComponent<TextMeshProUGUI>();
        EngTxt = IntroductionPanel.transform.Find("Container/EngTxt").GetComponent<TextMeshProUGUI>();
        Audio = IntroductionPanel.GetComponentInChildren<AudioSource>();
        img = IntroductionPanel.transform.Find("Container/ItemImg").GetComponentInChildren<Image>();
        IntroductionCG = IntroductionPanel.GetComponent<CanvasGroup>();
        ContainerCG = IntroductionPanel.transform.Find("Container").GetComponent<CanvasGroup>();

        ActionUIPanelCG = GameObject.Find("ActionUIPanel").GetComponent<CanvasGroup>();

        FadeInOutCG = GameObject.Find("FadeInOut").GetComponent<CanvasGroup>();
        FadeInOutImg = GameObject.Find("FadeInOut").GetComponentInChildren<Image>();

        StopIntroductionCG = GameObject.Find("NavigateButtons/StopIntroduction").GetComponent<CanvasGroup>();
        NavigateBtnsCG = GameObject.Find("NavigateButtons/BackToMenu").GetComponent<CanvasGroup>();

        // Clearing first leaves this controller as the only listener on the three arrows.
        uiInputController.ClearEvents();
        uiInputController.LeftBtnClick += PrevState;
        uiInputController.RightBtnClick += NextState;
        uiInputController.DownBtnClick += RepeatState;

    }
    /// <summary>
    /// Counter moves from -1 to 0 for the first slide. isFirst hides the container so stale content
    /// isn't seen sliding out. Started keeps the arrows off during the wait before it.
    /// </summary>
    public IEnumerator StartIntroduction()
    {
        Started = true;
        IntroductionCG.Show();
        StopIntroductionCG.Show();
        ActionUIPanelCG.InteractableAndBlockRaycasts();
        StartCoroutine(sceneManager.ShowFadeInOut(true));
        yield return new WaitForSeconds(0.5f);
        Counter++;
        StartCoroutine(StateChange(false, true));
    }

    public void StopIntroduction()
    {
        // StopAllCoroutines also halts any StateChange in progress, so no later step of it runs.
        StopAllCoroutines();
        Counter = -1;
        Audio.Stop();
        ActionUIPanelCG.Hide();
        IntroductionCG.Hide();
        ContainerCG.Hide();
        NavigateBtnsCG.Show();
        StopIntroductionCG.Hide();
    }

    public void NextState()
    {
        if (!Started)
        {
            Counter++;

            // Moving past the last slide ends the introduction. With 3 slides, Counter 2 becomes
            // 3, which is greater than 2, so StopIntroduction runs.
            if (Counter > IntroList.Count - 1)
            {
                StopIntroduction();
            }
            else
            {
                StartCoroutine(StateChange(false));

            }


        }
    }

    public void PrevState()
    {
        if (!Started)
        {
            Counter--;

            // Going back from the first slide wraps to the last one. With 3 slides, Counter 0
            // becomes -1 and is set to 2.
            if (Counter < 0)
            {
                Counter = IntroList.Count - 1;
            }

            StartCoroutine(StateChange(true));
        }
    }

    public void RepeatState()
    {
        Audio.Play();
    }

    /// <summary>
    /// The content is swapped only while the container is hidden between two animator states. A
    /// backward change takes about 3 s and a forward change about 2.1 s. The audio plays after the
    /// new slide reaches CenterState.
    /// </summary>
    private IEnumerator StateChange(bool prev, bool isFirst = false)
    {
        Started = true;
        if (prev)
        {
            animator.CrossFade("LeftState", 1.0f);
            yield return new WaitForSeconds(1.0f);
            ContainerCG.Hide();
            // The near-instant crossfade moves the hidden container to the opposite state, so the
            // new slide comes in from the other side.
            animator.CrossFade("RightState", 0.01f);
            yield return new WaitForSeconds(1.0f);

            EngTxt.text = IntroList[Counter].EngText;
            PLTxt.text = IntroList[Counter].PLText;
            Audio.clip = IntroList[Counter].audio;
            img.sprite = IntroList[Counter].sprite;
            img.preserveAspect = true;

            ContainerCG.Show();
            animator.CrossFade("CenterState", 1.0f);
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            // On the first slide the container still holds the previous content or nothing, so it
            // is hidden before the outgoing animation.
            if (isFirst)
            {
                ContainerCG.Hide();
            }

            animator.CrossFade("RightState", 1.0f);
            yield return new WaitForSeconds(1.0f);

            ContainerCG.Hide();
            animator.CrossFade("LeftState", 0.1f);
            yield return new WaitForSeconds(0.1f);

            EngTxt.text = IntroList[Counter].EngText;
            PLTxt.text = IntroList[Counter].PLText;
            Audio.clip = IntroList[Counter].audio;
            img.sprite = IntroList[Counter].sprite;
            img.preserveAspect = true;

            ContainerCG.Show();


            animator.CrossFade("CenterState", 1.0f);
            yield return new WaitForSeconds(1.0f);

        }

        Audio.Play();
        Started = false;
    }



}
