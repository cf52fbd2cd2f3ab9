using UnityEngine;

public class VehicleList : MonoBehaviour {

    private static VehicleList _Instance;

    // The car prefabs, in the order of the showroom's carIndex and the saved CarIndex.
    public GameObject[] playerCars;

    public static VehicleList Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<VehicleList>();
            }

            return _Instance;
        }
    }
}
