using UnityEngine;

/// <summary>
/// VehicleNameID is the PlayerPrefs key of the vehicle's unlock state; VehiclePrice is in coins.
/// </summary>
public class VehicleID : MonoBehaviour
{
    public string VehicleNameID;
    public int VehiclePrice;
}
