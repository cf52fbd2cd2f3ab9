using UnityEngine;

public class ShowroomHandler : MonoBehaviour {

    private static ShowroomHandler _Instance;

    // The notice shown when the player can't pay for a car; the showroom hides it on each spawn.
    public GameObject notEnoughCoins;

    public static ShowroomHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<ShowroomHandler>();
            }

            return _Instance;
        }
    }
}
