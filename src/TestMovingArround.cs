/*
 * Moves target along waypoints with DOTween in 4 s per lap on a closed linear path that loops
 * forever.
 */
using DG.Tweening;
using UnityEngine;

public class TestMovingArround : MonoBehaviour
{

    public Transform target;
    public Vector3[] waypoints;
    public PathType pathType = PathType.CatmullRom;

    private void Start()
    {
        target.DOPath(waypoints, 4, pathType, PathMode.Full3D, 10).SetOptions(true).SetLookAt(0.001f).SetEase(Ease.Linear).SetLoops(-1);
    }
}
