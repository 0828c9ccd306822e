/*
 * Lets the player drag "Element"-tagged objects and drop them onto "Container"-tagged objects.
 * Awake finds the InputManager, calls its ClearEvents and subscribes the three handlers below,
 * which drive a small state machine. A press stores the object and its offset from the pointer, a
 * hold moves the object with the pointer, and a release raycasts under the pointer for a
 * container. On a container hit, the released object may be destroyed, and AfterRelease receives
 * it together with the container.
 */
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Controllers
{
    public class DragAndDropController : MonoBehaviour
    {
        /// <summary>
        /// Only its z is read, as the depth passed to ScreenToWorldPoint; nothing here assigns it,
        /// so that depth is 0.
        /// </summary>
        private Vector3 screenPoint;
        /// <summary>
        /// World-space gap between the object and the pointer at press time, added back while
        /// holding so the object keeps its grip point instead of snapping its centre to the
        /// pointer.
        /// </summary>
        private Vector3 offset;
        private enum State { None, Clicked, Hold, Released }
        /// <summary>
        /// Called with (released object, container) after a drop onto a container.
        /// </summary>
        public System.Action<GameObject, GameObject> AfterRelease;

        private GameObject Clicked;
        // Objects pressed and not yet released, one for each finger down.
        private int held;
        public bool destroyObjectOnHit = false;
        [Inject]
        private InputManager _inputManger;
        /// <summary>
        /// Once set, it blocks further AfterRelease calls until the next press clears it.
        /// </summary>
        bool isDestroyed = false;

        private State CurrentState;

        private void Awake()
        {
            ClearEvents();
            // This lookup overwrites whatever was injected, so the manager is found even without
            // Zenject.
            _inputManger = GameObject.FindObjectOfType<InputManager>();
            _inputManger.ClearEvents();
            _inputManger.OnPressLeft += OnPress;
            _inputManger.OnHoldLeft += OnHold;
            _inputManger.OnReleaseLeft += OnRelease;

            CurrentState = State.None;
        }

        private void ClearEvents()
        {
            // A no-op default lets OnRelease invoke AfterRelease without a null check.
            AfterRelease = (x, y) => { };
        }

        void OnPress(Vector2 vector, GameObject obj)
        {
            isDestroyed = false;
            // A press on empty space changes nothing except clearing isDestroyed.
            if (obj == null)
            {
                return;
            }
            held++;
            Clicked = obj;
            CurrentState = State.Clicked;
            Debug.Log("Pressed: " + vector);

            // Example: object at (2,1), pointer mapping to (1.5,1) gives offset (0.5,0), so the
            // object stays half a unit right of the finger.
            offset = obj.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(vector.x, vector.y, screenPoint.z));
        }

        void OnHold(Vector2 vector, GameObject obj)
        {
            if (CurrentState == State.Clicked || CurrentState == State.Hold)
            {
                // Only Element objects follow the pointer; containers stay in place.
                if (obj.tag != "Container" && obj.tag == "Element")
                {
                    Vector3 currentScreenSpace = new Vector3(vector.x, vector.y, screenPoint.z);
                    // Assigning this Vector2 to position sets the object's z to 0.
                    Vector2 currentPosition = Camera.main.ScreenToWorldPoint(currentScreenSpace) + offset;
                    obj.transform.position = currentPosition;
                }
            }

            // Set unconditionally, so any hold event moves the state to Hold.
            CurrentState = State.Hold;
        }

        void OnRelease(Vector2 vector, GameObject obj)
        {
            held--;
            if (CurrentState == State.Hold || CurrentState == State.Clicked)
            {
                Debug.Log("Release: " + obj);

                var mousePoint = Camera.main.ScreenToWorldPoint(vector);
                var mousePos = new Vector2(mousePoint.x, mousePoint.y);
                // A zero-direction RaycastAll returns every collider at that point.
                RaycastHit2D[] hits = Physics2D.RaycastAll(mousePos, Vector2.zero);
                Debug.Log("Hits: " + hits.Length);
                GameObject container = null;
                if (hits.Length != 0)
                {
                    foreach (var hitContainer in hits)
                    {
                        // Keeps the first Container in the hit array and ignores later ones.
                        if (container == null && hitContainer.transform.gameObject.tag == "Container")
                        {
                            container = hitContainer.transform.gameObject;
                        }
                    }

                    if (obj != null && !isDestroyed && container != null && obj.tag != "Container")
                    {
                        Debug.Log("Container hitted: " + container.name);
                        if (destroyObjectOnHit)
                        {
                            // Destroy takes effect at the end of the frame, so obj is still
                            // usable inside AfterRelease.
                            Destroy(obj);
                        }

                        // The released object: with two fingers down, Clicked may be the other one.
                        AfterRelease(obj, container);
                        // Example: one finger, so held is 0 after the decrement and this becomes
                        // true; with two fingers, held is 1 and it stays false.
                        isDestroyed = held == 0;
                    }

                }
            }

            // Another finger may still hold an object; the last release ends the drag.
            if (held == 0)
            {
                Clicked = null;
                CurrentState = State.Released;
            }
        }
    }
}
