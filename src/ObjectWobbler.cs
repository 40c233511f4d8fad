/*
 * Pulses a target's local scale out and back using a ScaleWobbleData asset. BeginWobble stores the
 * current scale as the rest scale and computes the peak. Update then lerps between the two by the
 * curve, and at full progress either restarts or stops. StopWobling snaps the scale back to rest.
 */
using UnityEngine;

public class ObjectWobbler : MonoBehaviour
{
    public GameObject myWobbleTransform;

    public bool myIsLooping=false;

    private ScaleWobbleData myWobbleData;

    private bool myIsWobbling;
    private float myWobbleTimer;

    private Vector3 myStartLerpVector;
    private Vector3 myMaxLerpVector;

    private void OnValidate()
    {
        if (myWobbleTransform == null)
            myWobbleTransform = this.gameObject;
    }

    private void Update()
    {
        if (myIsWobbling == true)
        {
            myWobbleTimer += Time.deltaTime / myWobbleData.myDuration;

            myWobbleTransform.transform.localScale = Vector3.Lerp(myStartLerpVector, myMaxLerpVector, myWobbleData.myWobbleCurve.Evaluate(myWobbleTimer));


            if (myWobbleTimer >= 1)
            {
                if (myIsLooping == true)
                    BeginWobble(myWobbleData);
                else
                    myIsWobbling = false;
            }
        }
    }

    public void BeginWobble(ScaleWobbleData aWobbleData)
    {
        // Restoring the rest scale first keeps a restart from capturing a mid-pulse scale, which
        // would make repeated calls grow the object.
        if (myIsWobbling == true)
            myWobbleTransform.transform.localScale = myStartLerpVector;

        myWobbleData = aWobbleData;
        myWobbleTimer = 0;
        myStartLerpVector = myWobbleTransform.transform.localScale;

        // The peak is rest plus vector times power: rest (1,1,1), vector one and power 0.5 give
        // (1.5,1.5,1.5).
        myMaxLerpVector = myWobbleData.myWobbleVector;
        myMaxLerpVector *= myWobbleData.myWobblePower;
        myMaxLerpVector += myWobbleTransform.transform.localScale;

        myIsWobbling = true;
    }

    public void StopWobling()
    {
        if (myIsWobbling)
        {
            myIsWobbling = false;
            myWobbleTransform.transform.localScale = myStartLerpVector;
        }
    }
}
