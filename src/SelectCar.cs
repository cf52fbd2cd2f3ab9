/*
 * Loads an interstitial ad at start; selecting a car shows it, loads the next one, then passes the
 * showroom's current car index to the main menu handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class SelectCar : MonoBehaviour {

	void Start () {
        GameObject.Find("admob").SendMessage("RequestInterstitial");

	}

    public void SelectedCar()
    {
        GameObject.Find("admob").SendMessage("ShowInterstitial");
        GameObject.Find("admob").SendMessage("RequestInterstitial");
        MenuHandlerMainMenu.Instance.SelectCar(Showroom.Instance.carIndex);


    }

    IEnumerator ShowAdWhenReady()
    {
        // Waits one frame per check until an ad is ready.
        while (!Advertisement.IsReady())
            yield return null;

        Advertisement.Show();

    }



}
