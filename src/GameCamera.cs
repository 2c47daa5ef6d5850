/*
 * Follows target in x each LateUpdate, after the target has moved this frame, placing the camera
 * at the target's x minus the camera edge's local position, plus twice the aspect ratio, plus 10.
 * y and z stay fixed, and nothing moves while target is unset.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

    public Transform target;

    float y, x;

    public void SetTarget(Transform t)
    {
        target = t;
    }

    void LateUpdate()
    {
        if (target)
        {
            //camera x
            x = target.position.x - (Utility.GetLocalPositionOfCameraEdge(Camera.main)) + (Utility.GetAspectRatio() * 2f);
            x += 10f;

            //camera y
            y = transform.position.y;

            //set camera position
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}
