/*
 * Turns touch and left-mouse input into three callbacks (press, hold and release), each carrying a
 * screen position and the 2D collider object hit when the press began. Update polls every frame.
 * Touches take priority, and the mouse is read only in frames with no touches. A press registers
 * only when the pointer is not over an EventSystem UI element and a Physics2D point query hits a
 * collider. That object is remembered per finger for touch, or in single fields for the mouse, and
 * is passed to later hold and release callbacks, while every release also spawns a short-lived
 * particle on the Canvas.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Managers
{
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Subscribers may assign or add handlers. ClearEvents resets all three to empty lambdas,
        /// so invoking them never meets null.
        /// </summary>
        public System.Action<Vector2, GameObject> OnPressLeft;
        public System.Action<Vector2, GameObject> OnHoldLeft;
        public System.Action<Vector2, GameObject> OnReleaseLeft;

        /// <summary>
        /// Mouse-only state: the object hit by the last mouse press, kept until a release outside
        /// UI clears it.
        /// </summary>
        private GameObject Clicked;
        private Vector2 ClickedPos;

        /// <summary>
        /// Touch state keyed by fingerId, so several fingers can each hold their own object at the
        /// same time.
        /// </summary>
        private Dictionary<int, GameObject> ClickedObjs = new Dictionary<int, GameObject>();
        private Dictionary<int, Vector2> ClickedPositions = new Dictionary<int, Vector2>();

        private GameObject CG;

        public GameObject ClickParticle;

        private void Awake()
        {
            Input.multiTouchEnabled = true;
            // ShowClickParticle parents particles under this object, so a GameObject named
            // "Canvas" must exist when Awake runs.
            CG = GameObject.Find("Canvas");
            ClearEvents();
        }

        public void ClearEvents()
        {
            OnPressLeft = (x, y) => { };
            OnHoldLeft = (x, y) => { };
            OnReleaseLeft = (x, y) => { };
        }

        void Update()
        {
            MouseInput();
        }

        private void MouseInput()
        {
            LeftMouse();
        }

        private IEnumerator ShowClickParticle(Vector2 pos)
        {

            // The screen position is written straight into the transform, placing the particle
            // where the pointer was.
            var particle = Instantiate(ClickParticle, CG.transform);

            particle.transform.position = pos;

            yield return new WaitForSeconds(0.5f);

            Destroy(particle);
        }

        private void LeftMouse()
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    var touch = Input.GetTouch(i);

                    // A release over UI leaves this finger's entries in place. They are cleared
                    // only when the same fingerId begins a new touch that hits a collider.
                    if (touch.phase == TouchPhase.Ended)
                    {
                        StartCoroutine(ShowClickParticle(touch.position));

                        GameObject clickedObj;

                        ClickedObjs.TryGetValue(touch.fingerId, out clickedObj);

                        if (clickedObj != null && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        {
                            OnReleaseLeft(touch.position, ClickedObjs[touch.fingerId]);

                            ClickedObjs.Remove(touch.fingerId);
                            ClickedPositions.Remove(touch.fingerId);
                        }
                    }

                    // Hold is reported only for Moved, so a finger resting still produces no hold
                    // callbacks.
                    if (touch.phase == TouchPhase.Moved)
                    {
                        GameObject clickedObj;

                        ClickedObjs.TryGetValue(touch.fingerId, out clickedObj);

                        if (clickedObj != null && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        {
                            OnHoldLeft(touch.position, ClickedObjs[touch.fingerId]);
                        }
                    }
                    if (touch.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    {
                        // A zero direction turns the raycast into a point test that returns the
                        // collider under the touch.
                        var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);

                        if (hit.collider != null)
                        {
                            // Removing first keeps Add from throwing when a stale entry for this
                            // fingerId survived a release over UI.
                            ClickedObjs.Remove(touch.fingerId);
                            ClickedPositions.Remove(touch.fingerId);

                            ClickedPositions.Add(touch.fingerId, touch.position);
                            ClickedObjs.Add(touch.fingerId, hit.collider.gameObject);

                            OnPressLeft(ClickedPositions[touch.fingerId], ClickedObjs[touch.fingerId]);
                        }
                    }
                }
            }
            else
            {
                // Up, held and down are tested in that order, so in the frame a press begins, the
                // hold check runs before Clicked is set and the first hold comes a frame later.
                if (Input.GetMouseButtonUp(0))
                {
                    StartCoroutine(ShowClickParticle(Input.mousePosition));

                    // After a release over UI, Clicked stays set; it is replaced only by a later
                    // press that hits a collider.
                    if (Clicked)
                    {
                        if (!EventSystem.current.IsPointerOverGameObject())
                        {
                            OnReleaseLeft(Input.mousePosition, Clicked);
                            ClickedPos = Vector2.zero;
                            Clicked = null;
                        }
                    }
                }
                if (Input.GetMouseButton(0))
                {
                    if (Clicked && !EventSystem.current.IsPointerOverGameObject())
                    {
                        OnHoldLeft(Input.mousePosition, Clicked);
                    }
                }
                if (Input.GetMouseButtonDown(0))
                {
                    if (!EventSystem.current.IsPointerOverGameObject())
                    {
                        Vector3 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        // Only x and y feed the 2D raycast; the z from ScreenToWorldPoint is
                        // dropped.
                        Vector2 mouseWorldPos = new Vector2(vector.x, vector.y);
                        var hit = Physics2D.Raycast(mouseWorldPos, Vector2.zero);

                        if (hit.collider != null)
                        {
                            ClickedPos = Input.mousePosition;
                            Clicked = hit.collider.gameObject;
                            OnPressLeft(ClickedPos, Clicked);
                        }
                    }
                }
            }
        }
    }
}
