/*
 * Relays left presses from the scene's InputManager to OnClickObject along with the pressed
 * GameObject. Awake clears the manager's other handlers and sets OnClickObject to a no-op, so it
 * can fire before anyone subscribes.
 */
using Assets.Scripts.Managers;
using System;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Controllers
{
    public class ExplodeController : MonoBehaviour
    {
        [Inject]
        private InputManager _inputManager;
        public Action<GameObject> OnClickObject;

        private void Awake()
        {
            _inputManager = FindObjectOfType<InputManager>();

            _inputManager.ClearEvents();
            _inputManager.OnPressLeft += OnPressLeft;
            OnClickObject = (x) => { };
        }

        private void OnPressLeft(Vector2 vector, GameObject obj)
        {
            OnClickObject(obj);
        }
    }
}
