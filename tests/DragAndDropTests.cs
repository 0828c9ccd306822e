/*
 * Builds a minimal scene by hand, with a camera, an event system, a canvas, an input manager, a
 * drag controller and two collider boxes tagged Container and Element. It then feeds the mouse one
 * frame at a time. It checks that a held element sits exactly on the pointer and that releasing it
 * over the container reports both objects through AfterRelease.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DragAndDropTests
{
    [Fact]
    public void AHeldElementFollowsThePointerAndIsDroppedOnTheContainerBelowIt()
    {
        Engine.Reset();
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        var events = new GameObject("EventSystem");
        events.AddComponent<EventSystem>();
        var canvas = new GameObject("Canvas");
        var input = new GameObject("InputManager").AddComponent<InputManager>();
        input.ClickParticle = new GameObject("Particle");
        var controller = new GameObject("Controller").AddComponent<DragAndDropController>();
        // The container covers x 4 to 6 and the element x -1 to 1, both y -1 to 1, so a press at
        // (0,0) lands on the element and (5,0) on the container.
        var container = Box("Container", 5);
        var element = Box("Element", 0);
        Engine.Load(camera, events, canvas, input.gameObject, controller.gameObject, container, element);
        (GameObject, GameObject) dropped = default;
        controller.AfterRelease += (obj, target) => dropped = (obj, target);

        Mouse(0, 0, true);
        Mouse(2, 1, true);
        Assert.Equal((2f, 1f), (element.transform.position.x, element.transform.position.y));
        Mouse(5, 0, true);
        Mouse(5, 0, false);
        Assert.Equal((element, container), dropped);

        // The release at (5,3) is above both boxes, so AfterRelease must not fire and dropped
        // stays default.
        dropped = default;
        Mouse(5, 0, true);
        Mouse(5, 3, true);
        Mouse(5, 3, false);
        Assert.Equal(default, dropped);
    }

    static GameObject Box(string tag, float x)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = new Vector3(x, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        return go;
    }

    /// <summary>
    /// Sets pointer position and button state, then runs exactly one frame.
    /// </summary>
    static void Mouse(float x, float y, bool held)
    {
        Input.SetMouse(new Vector3(x, y), held);
        Engine.Frame();
    }
}
