/*
 * Adds one copy of PointImagePrefab as a child per AddPoint call.
 */
using UnityEngine;

public class PointCounter : MonoBehaviour
{
    public GameObject PointImagePrefab;

    public void AddPoint()
    {
        Instantiate(PointImagePrefab, transform);
    }

    void Update()
    {
        
    }
}
