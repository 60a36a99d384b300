/*
 * Turns the object every frame so it faces along the main camera's view direction,
 * billboard-style, with a chosen camera-relative axis as its up vector.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour
{
    public enum Axis { up, down, left, right, forward, back };
    private Camera referenceCamera;
    public bool reverseFace = false;
    public Axis axis = Axis.up;

    /// <summary>
    /// Down, forward, back, left and right map to their unit vectors, and up falls through to
    /// Vector3.up.
    /// </summary>
    public Vector3 GetAxis(Axis refAxis)
    {
        switch (refAxis)
        {
            case Axis.down:
                return Vector3.down;
            case Axis.forward:
                return Vector3.forward;
            case Axis.back:
                return Vector3.back;
            case Axis.left:
                return Vector3.left;
            case Axis.right:
                return Vector3.right;
        }

        return Vector3.up;

    }

    void Awake()
    {
        if (!referenceCamera)
        {
            referenceCamera = Camera.main;
        }
    }


    void Update()
    {
        // The target is one unit from the object along the camera's back direction, or its forward
        // direction when reverseFace is set. LookAt then turns the object's forward axis back
        // toward the camera plane, parallel to the view, rather than at the camera's position.
        Vector3 targetPos = transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
        // The chosen axis, rotated into camera space, becomes the up hint, so with Axis.up the
        // object's top follows the camera's top.
        Vector3 targetOrientation = referenceCamera.transform.rotation * GetAxis(axis);
        transform.LookAt(targetPos, targetOrientation);

    }
}
