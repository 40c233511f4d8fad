using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shakes the object it sits on, usually the camera. Shakes running together add up; when all are
/// done the object is back where it rests.
/// </summary>
public class ShakeTransform : MonoBehaviour
{
    public static ShakeTransform MainTransform;

    private List<ShakeEvent> myShakeEvents = new List<ShakeEvent>();

    private Vector3 myRestPosition;
    private Quaternion myRestRotation;

    private void Awake()
    {
        MainTransform = this;

        myRestPosition = transform.position;
        myRestRotation = transform.rotation;
    }

    public void AddShakeEvent(ScreenShakeData aShakeData)
    {
        myShakeEvents.Add(new ShakeEvent(aShakeData));
    }

    private void Update()
    {
        if (myShakeEvents.Count == 0)
            return;

        Vector3 positionOffset = Vector3.zero;
        Vector3 rotationOffset = Vector3.zero;

        for (int i = myShakeEvents.Count - 1; i >= 0; i--)
        {
            ShakeEvent shake = myShakeEvents[i];
            shake.Update();

            if (shake.IsAlive() == false)
                myShakeEvents.RemoveAt(i);
            else if (shake.myShakeData.target == ScreenShakeData.ShakeTarget.Position)
                positionOffset += shake.myNoise;
            else
                rotationOffset += shake.myNoise;
        }

        transform.position = myRestPosition + positionOffset;
        transform.rotation = myRestRotation * Quaternion.Euler(rotationOffset);
    }

    private class ShakeEvent
    {
        public ScreenShakeData myShakeData;
        public Vector3 myNoise;

        private float myTimer;

        public ShakeEvent(ScreenShakeData aShakeData)
        {
            myShakeData = aShakeData;
        }

        public bool IsAlive()
        {
            return myTimer < myShakeData.duration;
        }

        public void Update()
        {
            myTimer += Time.deltaTime;

            // Each axis swings at the shake's frequency in its own phase, scaled by the blend over
            // the shake's lifetime.
            float wave = myTimer * myShakeData.frequency * 2 * Mathf.PI;
            myNoise = new Vector3(Mathf.Sin(wave), Mathf.Sin(wave + 2), Mathf.Sin(wave + 4));
            myNoise *= myShakeData.amplitude * myShakeData.blendOverLifetime.Evaluate(myTimer / myShakeData.duration);
        }
    }
}
