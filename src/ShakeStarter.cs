/*
 * On start, queues both shake assets, in order, on ShakeTransform.MainTransform.
 */
using UnityEngine;

public class ShakeStarter : MonoBehaviour
{
    public ScreenShakeData myShakeData;
    public ScreenShakeData myShakeData2;
    void Start()
    {
        ShakeTransform.MainTransform.AddShakeEvent(myShakeData);
        ShakeTransform.MainTransform.AddShakeEvent(myShakeData2);
    }
}
