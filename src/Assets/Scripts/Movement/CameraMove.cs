/*
 * Turns its object from mouse axes each frame: in MouseX mode it yaws by the horizontal axis, and
 * in MouseY mode it pitches by the vertical axis within limits.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public enum RotationAxes
    {
        MouseX,
        MouseY
    }

    public RotationAxes axes = RotationAxes.MouseX;

    public float sensitivityX = 3f;
    public float sensitivityY = 3f;

    public float minimumVert = -60f;
    public float maximumVert = 60f;

    private float _rotationX;

    // Update is called once per frame
    void Update()
    {
        if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            // Moving the mouse up pitches upward (negative x), and the running total is clamped,
            // so pitch stays within -60 to 60 by default.
            _rotationX -= Input.GetAxis("Mouse Y") * sensitivityY;
            _rotationX = Mathf.Clamp(_rotationX, minimumVert, maximumVert);

            transform.localEulerAngles = new Vector3(_rotationX, transform.localEulerAngles.y, 0);
        }
    }
}
