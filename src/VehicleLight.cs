using UnityEngine;

/// <summary>
/// Marks a light of a traffic car; VehicleObject switches its object on and off.
/// </summary>
public class VehicleLight : MonoBehaviour
{
}
