/*
 * Wobble settings asset. The default curve climbs steeply from 0 to 1 by time 0.2 and falls back
 * to 0 at time 1, so the scale returns to rest.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScaleWobbleData", menuName = "ScriptableObjects/ScaleWobbleData")]
public class ScaleWobbleData : ScriptableObject
{
    public AnimationCurve myWobbleCurve = new AnimationCurve(
        new Keyframe(0, 0, 0, 720.0f * Mathf.Deg2Rad),
        new Keyframe(0.2f, 1),
        new Keyframe(1f, 0)
        );

    public Vector3 myWobbleVector = Vector3.one;

    public float myWobblePower = 1;
    
    public float myDuration = 0.5f;
}
