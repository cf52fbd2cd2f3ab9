using UnityEngine;

// Marks a music source, which the pause menu leaves playing.
public class Soundtracks : MonoBehaviour {
}
