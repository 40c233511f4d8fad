/*
 * Asset describing one shake: amplitude, frequency, duration, whether position or rotation is
 * shaken, and a blend curve. The curve has the same default rise-and-fall shape as the wobble
 * curve. Init overwrites every field in one call.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScreenShakeData", menuName = "ScreenShakeData")]
public class ScreenShakeData : ScriptableObject
{
    public float amplitude = 1;
    public float frequency = 1;
    public float duration = 1;
    public AnimationCurve blendOverLifetime = new AnimationCurve(
         new Keyframe(0, 0, 0, 720.0f * Mathf.Deg2Rad),
         new Keyframe(0.2f, 1),
         new Keyframe(1f, 0));

    public ShakeTarget target;
    public enum ShakeTarget
    {
        Position,
        Rotation
    }

    public void Init(float aAmplitude, float aFrequency, float aDuration, AnimationCurve aBlendOverLifetime, ShakeTarget aTarget)
    {
        amplitude = aAmplitude; frequency = aFrequency; duration = aDuration; blendOverLifetime = aBlendOverLifetime; target = aTarget;
    }
}
