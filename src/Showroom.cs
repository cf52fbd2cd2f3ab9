/*
 * Runs a car showroom that cycles through the vehicle list's player cars, keeping one spawned copy
 * at a fixed spawn point. Next and previous calls wrap the index, respawn the car and reset a
 * shared cooldown that Update refills each frame. Spawns and index changes are ignored until half
 * a second has built up. Update also derives the arena and highway flags from the saved scene name
 * every frame.
 */
using UnityEngine;

public class Showroom : MonoBehaviour {

    private static Showroom _Instance;


    public  GameObject[] playerCars;
    public int carIndex;
    public Transform spawnTransform;
    public bool arenaMode;
    public bool highwayMode;

    private GameObject currentCar;
    private float coolDownTime = .5f;

    public static Showroom Instance
    {
        get
        {
            // Finds the showroom in the scene on first use and caches it.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<Showroom>();
            }

            return _Instance;
        }
    }


    // Use this for initialization
    void Start () {
        playerCars = VehicleList.Instance.playerCars;
        currentCar = GameObject.FindGameObjectWithTag("Player");
        // The cooldown starts at .5, so this first spawn is not blocked.
        carIndex = 0;
        SpawnCar();
        Debug.Log("Called");
    }
	
	// Update is called once per frame
	void Update () {

        if (PlayerPrefs.GetString("SceneIndex") == "Arena")
        {
            arenaMode = true;
            highwayMode = false;
        }
        else
        {
            arenaMode = false;
        }

		// This check runs after the arena one, so a highway scene clears arenaMode, and any other
		// scene clears highwayMode.
		if (PlayerPrefs.GetString("SceneIndex") == "Town_Highway" || PlayerPrefs.GetString("SceneIndex") == "Town_Highway_Night")
        {
            highwayMode = true;
            arenaMode = false;
        }
        else
        {
            highwayMode = false;
        }

        coolDownTime += Time.deltaTime;
    }

    public void SpawnCar()
    {
        if (coolDownTime < .5f) return;

        // Removes whatever car is tagged Player before placing the new one.
        currentCar = GameObject.FindGameObjectWithTag("Player");
        if (currentCar)
        {
            Destroy(currentCar);
        }
        currentCar = Instantiate(playerCars[carIndex], spawnTransform.position, spawnTransform.rotation) as GameObject;
        currentCar.SendMessage("DisableController");

        ShowroomHandler.Instance.notEnoughCoins.SetActive(false);
    }

    public void positiveCarIndex()
    {
        if (coolDownTime < .5f) return;
        // Steps forward and wraps to the start: with three cars, index 2 goes to 0.
        if (carIndex < playerCars.Length - 1)
        {
            carIndex++;
        }
        else
        {
            carIndex = 0;
        }
        SpawnCar();
        // Resetting after the spawn makes the next switch wait another half second.
        coolDownTime = 0f;
    }

    public void negativeCarIndex()
    {
        if (coolDownTime < .5f) return;
        if (carIndex > 0)
        {
            carIndex--;
        }

        else
        {
            // Stepping back from index 0 wraps to the last car.
            carIndex = playerCars.Length - 1;
        }

        SpawnCar();
        coolDownTime = 0f;
    }
}
