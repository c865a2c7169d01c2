/*
 * Moves a CharacterController each frame. Horizontal and vertical input, scaled by speed and
 * clamped so diagonals are no faster, is combined with a vertical speed that is set for a jump,
 * held at a small downward push while grounded, or built up by gravity while airborne. The result
 * is scaled by frame time, rotated into world space by this object's facing and passed to Move.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]

public class PlayerMove : MonoBehaviour
{
    public float speed;
    private float _vertSpeed;
    private CharacterController _charController;

    public float gravity = -9.8f;
    public float jumpSpeed = 15.0f;
    public float terminalVelocity = -35.0f;
    public float minFall = -1.5f;

    public float walkSpeed;
    public float sprintSpeed;


    // Start is called before the first frame update
    void Start()
    {
        _charController = GetComponent<CharacterController>();
        // Starting with a small downward speed keeps the controller pressed against the ground, so
        // isGrounded can report true on the first frames.
        _vertSpeed = minFall;
    }


    // Update is called once per frame
    void Update()
    {
        float deltaX = Input.GetAxis("Horizontal") * speed;
        float deltaZ = Input.GetAxis("Vertical") * speed;
        Vector3 movement = new Vector3(deltaX, 0, deltaZ);

        movement = Vector3.ClampMagnitude(movement, speed);

        if (_charController.isGrounded)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                _vertSpeed = jumpSpeed;
            }
            else
            {
                _vertSpeed = minFall;
            }
        }
        else
        {
            // Gravity is applied five times over: with the default -9.8 the fall speed grows by 49
            // per second until it reaches terminalVelocity (-35).
            _vertSpeed += gravity * 5 * Time.deltaTime;
            if (_vertSpeed < terminalVelocity)
            {
                _vertSpeed = terminalVelocity;
            }
        }

        movement.y = _vertSpeed;
        // Only the combined vector is scaled by deltaTime, so speed and _vertSpeed are both units
        // per second.
        movement *= Time.deltaTime;
        movement = transform.TransformDirection(movement);
        _charController.Move(movement);
    }

    
}
