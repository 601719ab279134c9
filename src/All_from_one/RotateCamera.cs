/*
 * Each frame outside the menu, vertical mouse motion changes pitch, and yaw is copied from
 * RotatePlayer to set the camera's rotation.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public float speedV = 2f;

    private float pitch = 5f;

    private void Update()
    {
        if (VariousKeys.inMenu)
            return;

        pitch -= speedV * Input.GetAxis("Mouse Y");
        transform.eulerAngles = new Vector3(pitch, RotatePlayer.yaw, 0.0f);
    }
}
