/*
 * Outside the menu, horizontal mouse motion adds to the shared static yaw that RotateCamera also
 * reads, keys move the player in local space, and x and z are then clamped.
 */
using UnityEngine;

public class RotatePlayer : MonoBehaviour
{
    public static float yaw = 5f;

    public float speedH = 2f;

    private float sidewaysSpeed = 25f;

    private float forwardSpeed = 0.5f;

    private void Update()
    {
        if (VariousKeys.inMenu)
            return;

        yaw += speedH * Input.GetAxis("Mouse X");
        transform.eulerAngles = new Vector3(0.0f, yaw, 0.0f);

        // Side and vertical moves scale by deltaTime, 25 units a second, but forward and back move
        // a fixed 0.5 each frame, so their speed depends on frame rate.
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            transform.Translate(new Vector3((sidewaysSpeed * Time.deltaTime), 0.0f, 0.0f));

        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))        
            transform.Translate(new Vector3(-(sidewaysSpeed * Time.deltaTime), 0.0f, 0.0f));

        // The arrow keys move along local y, and y is never clamped.
        if (Input.GetKey(KeyCode.DownArrow))        
            transform.Translate(new Vector3(0.0f, -(sidewaysSpeed * Time.deltaTime), 0.0f));

        if (Input.GetKey(KeyCode.UpArrow))        
            transform.Translate(new Vector3(0.0f, (sidewaysSpeed * Time.deltaTime), 0.0f));

        if (Input.GetKey(KeyCode.Mouse1) || Input.GetKey(KeyCode.W))        
            transform.Translate(Vector3.forward * forwardSpeed);

        if (Input.GetKey(KeyCode.S))        
            transform.Translate(Vector3.back * forwardSpeed);

        // Keeps x and z within -24 to 24; for example, x 25.3 becomes 24.
        if (transform.position.x > 24f)        
            transform.position = new Vector3(24f, transform.position.y, transform.position.z);

        if (transform.position.x < -24f)        
            transform.position = new Vector3(-24f, transform.position.y, transform.position.z);

        if (transform.position.z > 24f)        
            transform.position = new Vector3(transform.position.x, transform.position.y, 24f);

        if (transform.position.z < -24f)        
            transform.position = new Vector3(transform.position.x, transform.position.y, -24f);
    }    
}
