using UnityEngine;

/// <summary>
/// Keeps its object level with the player's bike along the road.
/// </summary>
public class FollowBike : MonoBehaviour
{
    private void Update()
    {
        Vector3 pos = transform.position;
        pos.z = BikeControlEx.instance.posZ;
        transform.position = pos;
    }
}
