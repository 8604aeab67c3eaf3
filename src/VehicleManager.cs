using UnityEngine;

/// <summary>
/// Spawns the selected vehicle (the stored "VehicleNumber") at Awake, so that other scripts find
/// it in their Start, and swaps the vehicle on show.
/// </summary>
public class VehicleManager : MonoBehaviour
{
    public GameObject[] VehiclePrefabs;
    public int whatIsVehicleNumber;
    private GameObject vehicle;

    void Awake()
    {
        if (PlayerPrefs.HasKey("VehicleNumber"))
        {
            whatIsVehicleNumber = PlayerPrefs.GetInt("VehicleNumber");
        }
        else
        {
            whatIsVehicleNumber = 0;
        }

        vehicle = Instantiate(VehiclePrefabs[whatIsVehicleNumber]);
    }

    public void DestroyAndSpawnVehicle(int vehicleNumber)
    {
        Destroy(vehicle);
        vehicle = Instantiate(VehiclePrefabs[vehicleNumber]);
    }
}
