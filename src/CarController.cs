using UnityEngine;

public class CarController : MonoBehaviour {

    // The showroom sends this to its preview car, which must not drive.
    public void DisableController()
    {
        enabled = false;
    }
}
