// Stand-ins for the two Unity Standard Assets (Mobile) scripts that src/ uses, written from their callers
// (shared/STANDINS.md). Not Unity's code.
using UnityEngine;

public class CameraRelativeControl : MonoBehaviour
{
    public float speed;
    public float jumpSpeed;
    public float gravitySpeed;
    public bool canJump;
    public CharacterController character;
    Vector3 velocity;

    void Start()
    {
        character = GetComponent<CharacterController>();
    }

    void Update()
    {
        if (character.isGrounded)
        {
            velocity.y = canJump ? jumpSpeed : 0;
            canJump = false; // a jump request is used up by one jump from the ground
        }
        velocity.y -= 9.81f * gravitySpeed * Time.deltaTime;
        character.Move(velocity * Time.deltaTime);
    }
}

public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;

    void LateUpdate()
    {
        transform.position = targetTransform.position;
    }
}
