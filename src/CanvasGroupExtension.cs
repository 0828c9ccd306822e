/*
 * Extension methods that set a CanvasGroup's alpha, interactable and blocksRaycasts together.
 * Panels are toggled this way instead of being deactivated.
 */
using UnityEngine;

public static class CanvasGroupExtension
{
    public static void Show(this CanvasGroup cg)
    {
        cg.alpha = 1f;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }

    public static void Hide(this CanvasGroup cg)
    {
        cg.alpha = 0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    /// <summary>
    /// The group is visible but ignores clicks.
    /// </summary>
    public static void ShowWithoutBlockRaycasts(this CanvasGroup cg)
    {
        cg.alpha = 1f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    /// <summary>
    /// The end state is the same as Hide.
    /// </summary>
    public static void HideWithoutBlockRaycasts(this CanvasGroup cg)
    {
        cg.alpha = 0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    /// <summary>
    /// The group is invisible yet interactable and still catches raycasts.
    /// </summary>
    public static void InteractableAndBlockRaycasts(this CanvasGroup cg)
    {
        cg.alpha = 0f;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }
}
