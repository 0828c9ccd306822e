/*
 * Drives the exercise menu and the word-detail view: Awake looks up the scene UI by name, wires
 * the menu, settings and navigation buttons, and builds the word prefabs and exercise buttons from
 * sceneManager.Exercises. An exercise button runs StartGame, which passes the button's name to
 * sceneManager.StartQuest. Other code calls ShowExerciseUI to fill and show the detail view. Both
 * this controller and IntroductionController clear and re-register the shared UIInputController
 * arrow events, so whichever registered last handles the arrows. Every panel is switched through
 * the CanvasGroup Show/Hide extensions rather than by activating objects.
 */
using Assets.Scripts.Managers;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Controllers
{
    public class ExerciseUIController : MonoBehaviour
    {
        [Inject]
        private UIInputController uiInputController;
        [Inject]
        private SceneManager sceneManager;

        public Button BackToMenuBtn;
        public Button ChooseGameBtn;
        public Button StartGameBtn;
        public Button SettingsButtons;
        public Button StopIntroductionBtn;

        public List<GameObject> WordsFull;
        public List<GameObject> WordsTest;
        public GameObject WordsContentGO;

        private Button LowSpeedSetting;
        private Button MediumSpeedSetting;
        private Button HighSpeedSetting;

        public Action LowButtonAction;
        public Action MediumButtonAction;
        public Action HighButtonAction;

        private Animator SettingsAnimator;
        private AudioSource Audio;
        private Image img;
        private Image Background;
        private TextMeshProUGUI text;

        private GameObject Scene;
        private GameObject ObjectsView;
        private GameObject SelectExercise;
        private GameObject GameSettings;
        private CanvasGroup PronunciationPanelCG;
        private CanvasGroup CG;
        private CanvasGroup MenuCG;
        private CanvasGroup StartGameCG;
        private CanvasGroup ChooseExerciseCG;
        private CanvasGroup NavigateBtnsCG;
        private CanvasGroup ActionUIPanelCG;
        private CanvasGroup StopIntroductionCG;
        private CanvasGroup ISBNPanelCG;

        private bool isSettingsMenuOpened = false;
        public bool isBuildTestVersion = false;
        public bool isFullVersion = false;

        /// <summary>
        /// GameObject.Find only sees active objects, so every named object must be active when
        /// Awake runs, or the lookups come back null.
        /// </summary>
        private void Awake()
        {
            // On the first run the key is missing and is written as 0, so isFullVersion is false
            // unless something later stores 1.
            if (!PlayerPrefs.HasKey("isFullVersion"))
            {
                PlayerPrefs.SetInt("isFullVersion", 0);
            }

            isFullVersion = PlayerPrefs.GetInt("isFullVersion") == 1 ? true : false;


            // The Image is taken from the child carrying CharacterImage, so other Images under
            // ObjectsView, such as the background, are not picked up here.
            ObjectsView = GameObject.Find("ObjectsView");
            Audio = ObjectsView.GetComponentInChildren<AudioSource>();
            img = ObjectsView.GetComponentInChildren<CharacterImage>().GetComponent<Image>();
            text = ObjectsView.GetComponentInChildren<TextMeshProUGUI>();
            CG = ObjectsView.GetComponent<CanvasGroup>();

            Scene = GameObject.Find("Scene");

            Background = GameObject.Find("ObjectsView/DetailsBackground").GetComponent<Image>();
            MenuCG = GameObject.Find("UI").GetComponent<CanvasGroup>();
            StartGameCG = GameObject.Find("Menu/StartGame").GetComponent<CanvasGroup>();
            ChooseExerciseCG = GameObject.Find("Menu/SelectExercise").GetComponent<CanvasGroup>();
            NavigateBtnsCG = GameObject.Find("NavigateButtons/BackToMenu").GetComponent<CanvasGroup>();
            ActionUIPanelCG = GameObject.Find("ActionUIPanel").GetComponent<CanvasGroup>();
            SelectExercise = GameObject.Find("Menu/SelectExercise/Exercises/Buttons");

            SettingsButtons = GameObject.Find("GameSettings/Settings").GetComponent<Button>();
            SettingsAnimator = GameObject.Find("GameSettings").GetComponent<Animator>();
            GameSettings = GameObject.Find("GameSettings");

            LowSpeedSetting = SettingsButtons.transform.Find("SettingsButtons/Low").GetComponent<Button>();
            MediumSpeedSetting = SettingsButtons.transform.Find("SettingsButtons/Medium").GetComponent<Button>();
            HighSpeedSetting = SettingsButtons.transform.Find("SettingsButtons/High").GetComponent<Button>();

            StopIntroductionBtn = GameObject.Find("NavigateButtons/StopIntroduction").GetComponent<Button>();
            StopIntroductionCG = GameObject.Find("NavigateButtons/StopIntroduction").GetComponent<CanvasGroup>();
            PronunciationPanelCG = GameObject.Find("PronunciationPanel").GetComponent<CanvasGroup>();
            ISBNPanelCG = GameObject.Find("ISBNPanel").GetComponent<CanvasGroup>();

            ActionUIPanelCG.Hide();

            // These listeners start coroutines on this component, so they stop if the component's
            // object is disabled mid-fade.
            BackToMenuBtn.onClick.AddListener(() => StartCoroutine(BackToMenu()));
            ChooseGameBtn.onClick.AddListener(() => ChooseGame());
            SettingsButtons.onClick.AddListener(() => StartCoroutine(OpenSettings()));

            StopIntroductionBtn.onClick.AddListener(() => StopIntroduction());

            // Clearing first drops any earlier subscribers, so these three handlers are the only
            // ones listening after this point.
            uiInputController.ClearEvents();
            uiInputController.LeftBtnClick += PrevState;
            uiInputController.RightBtnClick += NextState;
            uiInputController.DownBtnClick += RepeatState;

            // Each lambda reads the Action field when clicked rather than when wired, so assigning
            // LowButtonAction and the others later still takes effect.
            LowSpeedSetting.onClick.AddListener(() => LowButtonAction());
            MediumSpeedSetting.onClick.AddListener(() => MediumButtonAction());
            HighSpeedSetting.onClick.AddListener(() => HighButtonAction());


            // The test build keeps only the exercises whose Name equals one of the two listed
            // strings and builds the WordsTest set. The full flag builds WordsFull instead. The
            // two checks are separate ifs rather than an else.
            if (isBuildTestVersion)
            {


                ISBNPanelCG.Hide();
                sceneManager.Exercises.RemoveAll(x => x.Name != "Ćwiczenie 3" && x.Name != "Ćwiczenie 6");
                InstatiateWordsAndExercises(false);
            }

            if (isFullVersion)
            {
                ISBNPanelCG.Hide();
                InstatiateWordsAndExercises(true);
            }
        }

        private void StopIntroduction()
        {
            // The controller is searched for on every call because it lives under the loaded scene
            // and may be missing. The panels are hidden even when none is found.
            IntroductionController introductionController = GameObject.Find("Scene").GetComponentInChildren<IntroductionController>();

            StopIntroductionCG.Hide();
            CG.Hide();
            ActionUIPanelCG.Hide();

            if (introductionController != null)
                introductionController.StopIntroduction();
        }

        public void ShowPronunciationPanel()
        {
            NavigateBtnsCG.Show();
            PronunciationPanelCG.Show();
        }


        /// <summary>
        /// This has the same effect as the left and right arrow handlers below.
        /// </summary>
        public void HideObjectsViewPanel()
        {
            Audio.Stop();
            CG.Hide();
            ActionUIPanelCG.Hide();
        }

        /// <summary>
        /// Both branches parent the prefabs under WordsContentGO and then build one button per
        /// exercise. Only the word list differs. Calling this twice adds a second copy of
        /// everything.
        /// </summary>
        public void InstatiateWordsAndExercises(bool isFull)
        {
            if (isFull)
            {
                foreach (var word in WordsFull)
                {
                    Instantiate(word, WordsContentGO.transform);
                }

                InstantiateExercise();
            }
            else
            {
                foreach (var word in WordsTest)
                {
                    Instantiate(word, WordsContentGO.transform);
                }

                InstantiateExercise();
            }
        }

        private void InstantiateExercise()
        {
            foreach (var ex in sceneManager.Exercises)
            {
                var btn = Instantiate(StartGameBtn, SelectExercise.transform);
                // The button's name becomes the exercise asset's name, which StartGame later
                // passes to StartQuest. The visible label shows ex.Name instead.
                btn.name = ex.Exercise.name;
                btn.GetComponentInChildren<Text>().text = ex.Name;
                var image = btn.gameObject.transform.Find("ExerciseImage").GetComponent<Image>();
                image.preserveAspect = true;
                image.sprite = ex.Screenshot;
                // btn is declared inside the loop, so each lambda captures its own button.
                btn.onClick.AddListener(() => StartCoroutine(StartGame(btn)));
            }
        }

        /// <summary>
        /// Opening sets the flag before the 1.5 s slide, and closing clears it only after its
        /// slide. A click while the panel is still closing therefore plays the close animation
        /// again.
        /// </summary>
        private IEnumerator OpenSettings()
        {
            if (!isSettingsMenuOpened)
            {
                isSettingsMenuOpened = true;
                SettingsAnimator.CrossFade("ButtonsRightSlide", 1.5f);

                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                SettingsAnimator.CrossFade("ButtonsLeftSlide", 1.5f);
                yield return new WaitForSeconds(1.5f);
                isSettingsMenuOpened = false;
            }
            yield return new WaitForSeconds(0.5f);
        }

        public void ShowSettingsButtons(bool show)
        {
            if (show)
            {
                GameSettings.GetComponent<CanvasGroup>().Show();
            }
            else
            {
                GameSettings.GetComponent<CanvasGroup>().Hide();
            }
        }

        /// <summary>
        /// These no-op delegates let the speed buttons be clicked without effect until a caller
        /// assigns real actions.
        /// </summary>
        public void ClearSettingsButtonsEvents()
        {
            LowButtonAction = () => { };
            MediumButtonAction = () => { };
            HighButtonAction = () => { };
        }

        private void ChooseGame()
        {
            StartGameCG.Hide();
            ChooseExerciseCG.Show();
        }

        /// <summary>
        /// The fade is started with false, and the UI is swapped during the 0.5 s wait. It is then
        /// started with true after a further 0.3 s, so the menu change happens while the fade runs.
        /// </summary>
        private IEnumerator BackToMenu()
        {
            StartCoroutine(sceneManager.ShowFadeInOut(false));
            yield return new WaitForSeconds(0.5f);

            // The order matters: StopIntroduction shows NavigateBtnsCG, which the next line hides
            // again.
            StopIntroduction();
            NavigateBtnsCG.Hide();
            PronunciationPanelCG.Hide();

            ShowSettingsButtons(false);
            MenuCG.Show();
            // ChooseGame leaves the exercise list visible, not the start screen, so returning to
            // the menu lands on the selection page.
            ChooseGame();
            yield return new WaitForSeconds(0.3f);

            StartCoroutine(sceneManager.ShowFadeInOut(true));
        }

        private IEnumerator StartGame(Button btn)
        {
            StartCoroutine(sceneManager.ShowFadeInOut(false));
            yield return new WaitForSeconds(0.5f);

            ChooseExerciseCG.Hide();
            MenuCG.Hide();
            NavigateBtnsCG.Hide();

            // btn.name holds ex.Exercise.name, set in InstantiateExercise.
            sceneManager.StartQuest(btn.name);
        }

        /// <summary>
        /// Right does the same as left, which is stop the audio and hide the detail view.
        /// </summary>
        private void NextState()
        {
            PrevState();
        }

        private void PrevState()
        {
            Audio.Stop();
            CG.Hide();
            ActionUIPanelCG.Hide();
        }

        private void RepeatState()
        {
            Audio.Play();
        }

        /// <summary>
        /// The word text and background take their colors from the given ColorScript before the
        /// view is shown.
        /// </summary>
        public void ShowExerciseUI(AudioClip audio, string name, Sprite image, ColorScript color)
        {
            img.sprite = image;
            text.text = name;
            Audio.clip = audio;
            Background.color = color.backgroundColor;
            text.color = color.textColor;

            // The action panel stays at alpha 0 but catches clicks and raycasts.
            ActionUIPanelCG.InteractableAndBlockRaycasts();
            CG.Show();
            Audio.Play();

            // This takes the arrows back from IntroductionController if it registered after this
            // controller's Awake.
            uiInputController.ClearEvents();
            uiInputController.LeftBtnClick += PrevState;
            uiInputController.RightBtnClick += NextState;
            uiInputController.DownBtnClick += RepeatState;
        }
    }
}
