using UnityEngine;

// A level's car spawn point. ResetCar in MenuHandlerGameplay puts the car back here.
public class SceneVehicleSpawner : MonoBehaviour {

    // Spawns the car that the player confirmed in the showroom.
    void Start () {
        Instantiate(VehicleList.Instance.playerCars[PlayerPrefs.GetInt("CarIndex")], transform.position, transform.rotation);
    }
}
