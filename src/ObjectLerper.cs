/*
 * Moves this object once, over myLerpTime seconds, from where it stands to that spot plus
 * myLerpOffset, shaped by myLerpCurve. BeginLerpToOffset records both ends from the current
 * position and sets the flag that makes Update advance the move each frame.
 */
using UnityEngine;

public class ObjectLerper : MonoBehaviour
{
    public AnimationCurve myLerpCurve;

    public float myLerpTime;

    public Vector3 myLerpOffset;


    private bool myIsLerping;
    private Vector3 myLerpStartPosition;
    private Vector3 myLerpEndPosition;
    private float myCurrentLerpTime;
    
    public bool myDrawGizmos = true;
    private void Update()
    {
        if (myIsLerping == true)
            LerpUpdate();
    }

    private void LerpUpdate()
    {
        // Progress runs from 0 to 1. With myLerpTime 2 at 60 fps, each frame adds about 0.0083, so
        // the move ends after about 120 frames.
        myCurrentLerpTime += Time.deltaTime / myLerpTime;

        // Vector3.Lerp clamps its factor, so curve values outside 0..1 still land between the two
        // ends.
        transform.position = Vector3.Lerp(myLerpStartPosition, myLerpEndPosition, myLerpCurve.Evaluate(myCurrentLerpTime));


        if (myCurrentLerpTime >= 1)
            myIsLerping = false;
    }

    public void BeginLerpToOffset()
    {
        myLerpStartPosition = transform.position;
        myCurrentLerpTime = 0;
        myLerpEndPosition = transform.position + myLerpOffset;
        myIsLerping = true;
    }

    private void OnDrawGizmos()
    {
        if (myDrawGizmos == false)
            return;

        Gizmos.DrawSphere(myLerpOffset + transform.position, 0.5f);
        Gizmos.DrawLine(transform.position, myLerpOffset + transform.position);
    }
}
