/*
 * Provides scene-level operations: swapping the current exercise under the "Scene" object, fading
 * a full-screen black image, and checking a typed ISBN against a configured value to unlock the
 * full version. Awake caches every UI reference by name or hierarchy path, so those objects must
 * exist in the loaded scene before any other method runs. A correct ISBN stores isFullVersion = 1
 * in PlayerPrefs and asks ExerciseUIController to build the full set of words and exercises. The
 * confirmation panel then reports the outcome, and CloseConfirmationInfo decides how much of the
 * ISBN UI to hide.
 */
using Assets.Scripts.Controllers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Managers
{
    public class SceneManager : MonoBehaviour
    {
        GameObject Scene;
        /// <summary>
        /// The name of each entry's Exercise prefab is the key StartQuest matches against.
        /// </summary>
        [SerializeField] public List<ExerciseModel> Exercises;

        [Inject] ExerciseUIController exerciseUIController;
        public string ISBN;
        IOCInstaller iOCInstaller;
        public GameObject IntroductionPanel;
        CanvasGroup FadeInOutCG;
        Image FadeInOutImg;
        TMP_InputField ISBNInput;
        CanvasGroup ConfirmationInfoCG;
        CanvasGroup ISBNPanelCG;
        /// <summary>
        /// Set by ConfirmISBN and read when the confirmation message is dismissed.
        /// </summary>
        bool isValidISBN;

        private void Awake()
        {
            iOCInstaller = GameObject.Find("SceneContext").GetComponent<IOCInstaller>();
            Scene = GameObject.Find("Scene");
            FadeInOutCG = GameObject.Find("FadeInOut").GetComponent<CanvasGroup>();
            FadeInOutImg = GameObject.Find("FadeInOut").GetComponentInChildren<Image>();
            ISBNInput = GameObject.Find("ISBNPanel/Back/ISBNInput").GetComponent<TMP_InputField>();
            ConfirmationInfoCG = GameObject.Find("ISBNPanel/ConfirmationInfo").GetComponent<CanvasGroup>();
            ISBNPanelCG = GameObject.Find("ISBNPanel").GetComponent<CanvasGroup>();
        }
        public void CloseConfirmationInfo()
        {
            // After a correct number the whole ISBN panel closes. After a wrong one only the
            // message closes, leaving the input available for another try.
            if(isValidISBN)
            {
                ConfirmationInfoCG.Hide();
                ISBNPanelCG.Hide();
            }
            else
            {
                ConfirmationInfoCG.Hide();
            }
        }
        public void ConfirmISBN()
        {
            
            // This is an exact, case-sensitive comparison with no trimming, so extra spaces or a
            // different format fail.
            if (ISBNInput.text.Equals(ISBN))
            {
                isValidISBN = true;
                StartCoroutine(ShowInfoAfterISBN("Numer prawidłowy! Korzystasz teraz z pełnej wersji gry.",true));
                PlayerPrefs.SetInt("isFullVersion", 1);
                exerciseUIController.InstatiateWordsAndExercises(true);
            }
            else
            {
                isValidISBN = false;
                StartCoroutine(ShowInfoAfterISBN("Numer nieprawidłowy! Wprowadź prawidłowy numer ISBN.",false));
            }
        }
        IEnumerator ShowInfoAfterISBN(string text,bool isFull)
        {
            if (isFull)
            {
                // The message goes into the first TextMeshProUGUI found under the confirmation
                // group.
                ConfirmationInfoCG.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = text;
                ConfirmationInfoCG.Show();
            }
            else
            {
                ConfirmationInfoCG.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = text;
                ConfirmationInfoCG.Show();
            }
            yield return null;
        }
        public void StartQuest(string questName)
        {
            var count = Scene.transform.childCount;
            // Children are walked from last to first because DestroyImmediate removes each one at
            // once, shifting later indices. Destroying immediately also means the old exercise is
            // gone before the new one is created.
            for (int i = count - 1; i >= 0; i--)
            {
                var child = Scene.transform.GetChild(i).gameObject;
                DestroyImmediate(child);
            }


            // When no prefab name matches, the Scene object is left empty.
            ExerciseModel instantiateObject = Exercises.Where(x => x.Exercise.name == questName).FirstOrDefault();

            if (instantiateObject != null)
            {
                GameObject quest = Instantiate(instantiateObject.Exercise, Scene.transform);
                // Instantiate appends "(Clone)" to the name. Restoring the plain name lets quest
                // scripts find their root by paths such as "Scene/EighthExercise".
                quest.name = questName;
                IntroductionController introController = quest.GetComponent<IntroductionController>();
                if (introController != null)
                {
                    // The introduction runs as a coroutine on this manager rather than on the
                    // quest object.
                    StartCoroutine(introController.StartIntroduction());
                }
            }


        }
        public IEnumerator ShowFadeInOut(bool fadeAway)
        {

            // The alpha moves by twice deltaTime each frame, so a full fade takes about half a
            // second; it ends at exactly 0 or 1.
            if (fadeAway)
            {
                // fadeAway true goes from opaque black to clear; false goes from clear to black.
                for (float i = 1; i >= 0; i -= Time.deltaTime * 2)
                {
                    FadeInOutImg.color = new Color(0, 0, 0, i);
                    yield return null;
                }
                FadeInOutImg.color = new Color(0, 0, 0, 0);
            }
            else
            {
                for (float i = 0; i <= 1; i += Time.deltaTime * 2)
                {
                    FadeInOutImg.color = new Color(0, 0, 0, i);
                    yield return null;
                }
                FadeInOutImg.color = new Color(0, 0, 0, 1);
            }
        }
    }
}
