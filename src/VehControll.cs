using UnityEngine;

/// <summary>
/// Relays UI button presses to the VehicleConfig found at Start, so button events need no direct
/// scene reference.
/// </summary>
public class VehControll : MonoBehaviour
{
    private VehicleConfig veh_config;
    // Start is called before the first frame update
    void Start()
    {
        veh_config = GameObject.FindObjectOfType<VehicleConfig>();
    }

    public void TurnLeft()
    {
        veh_config.TurnToLeft();
    }

    public void TurnRight()
    {
        veh_config.TurnToRight();
    }
}
