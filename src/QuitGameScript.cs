/*
 * Calls Show on the panel's CanvasGroup every frame Escape is down. QuitGame and CancelQuitGame
 * are meant for buttons and either quit the application or call Hide on the panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class QuitGameScript : MonoBehaviour
{
    private CanvasGroup CG;

    void Start()
    {
        CG = gameObject.GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            CG.Show();
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void CancelQuitGame()
    {
        CG.Hide();
    }
}
