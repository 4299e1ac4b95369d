using UnityEngine;

public class GameController : MonoBehaviour
{
	public bool isGameRunning;

	// The race's cars, each tagged "Player" and inactive
	public GameObject[] Cars;

	void Start()
	{
		// Show the car chosen in the car selection
		Cars[PlayerPrefs.GetInt("SelectedCar:", 0)].SetActive(true);
	}
}
