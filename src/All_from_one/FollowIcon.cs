/*
 * Each frame, keeps this object one unit above its parent and turns it to face the main camera,
 * then adds a fixed turn.
 */
using UnityEngine;

public class FollowIcon : MonoBehaviour
{
    Transform thistrans;
    Transform thisparent;

    void Start()
    {
        thistrans = GetComponent<Transform>();
        thisparent = thistrans.parent;
    }

    void Update()
    {
        if (thisparent != null)
        {
            thistrans.position = thisparent.position + Vector3.up;
            thistrans.LookAt(Camera.main.transform); 
            // Vector3.up minus (0,180,0) is (0,-179,0), so the object turns 179 degrees about its
            // own y axis.
            thistrans.Rotate(Vector3.up - new Vector3(0f, 180f, 0f));
        }
    }
}
