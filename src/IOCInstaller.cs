/*
 * Registers components already placed in the scene with the Zenject container, so other classes
 * can receive them by injection instead of searching the scene themselves. Each binding maps a
 * type to the single instance found when installation runs.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class IOCInstaller : MonoInstaller<IOCInstaller>
{
    /// <summary>
    /// Zenject calls this while installing its context, before dependents are injected, so the
    /// instances looked up here are the ones those dependents receive.
    /// </summary>
    public override void InstallBindings()
    {
        // FindObjectOfType returns the first active matching object in the loaded scenes, or null
        // if there is none, so each component must already be present and active at install time.
        Container.Bind<InputManager>().FromInstance(Object.FindObjectOfType<InputManager>());
        Container.Bind<SceneManager>().FromInstance(Object.FindObjectOfType<SceneManager>());
        Container.Bind<UIInputController>().FromInstance(Object.FindObjectOfType<UIInputController>());
        Container.Bind<ExerciseUIController>().FromInstance(Object.FindObjectOfType<ExerciseUIController>());
        // These three bindings add AsSingle, so one shared instance is kept per bound type; the
        // other bindings keep the default scope.
        Container.Bind<DragAndDropController>().FromInstance(Object.FindObjectOfType<DragAndDropController>()).AsSingle();
        Container.Bind<ExplodeController>().FromInstance(Object.FindObjectOfType<ExplodeController>()).AsSingle();
        Container.Bind<DestroyerScript>().FromInstance(Object.FindObjectOfType<DestroyerScript>()).AsSingle();
        Container.Bind<IntroductionController>().FromInstance(Object.FindObjectOfType<IntroductionController>());
        Container.Bind<FirstQuest>().FromInstance(Object.FindObjectOfType<FirstQuest>());
        Container.Bind<ThirdQuest>().FromInstance(Object.FindObjectOfType<ThirdQuest>());
        Container.Bind<SecondQuest>().FromInstance(Object.FindObjectOfType<SecondQuest>());
        Container.Bind<SixthQuest>().FromInstance(Object.FindObjectOfType<SixthQuest>());
        Container.Bind<SeventhQuest>().FromInstance(Object.FindObjectOfType<SeventhQuest>());
        Container.Bind<EighthQuest>().FromInstance(Object.FindObjectOfType<EighthQuest>());
        Container.Bind<NinethQuest>().FromInstance(Object.FindObjectOfType<NinethQuest>());
        Container.Bind<TenthQuest>().FromInstance(Object.FindObjectOfType<TenthQuest>());
        Container.Bind<EleventhQuest>().FromInstance(Object.FindObjectOfType<EleventhQuest>());
    }
}
