/*
 * Turns on-screen button presses, and device tilt when the saved "IsGyro" preference is 1, into
 * throttle, reverse, handbrake and steering values that other code reads through the static
 * Controller property. Start shows the matching control panel, registers the instance and runs a
 * countdown that marks the game as running. Update then holds forward at 1 while running without
 * handbrake and shows a score from the player's z position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{
	public SteeringWheel wheel;
	public float steerValue;
	public float forward;
	public float reverse;
	public float handbrake;

	/// <summary>
	/// Set in Start, so the last instance to start is the one returned.
	/// </summary>
	private static InputController controller;
	public Toggle isReverse;

	public Text timerLabel;
	public Text ScoreLabel;
	public float time = 180f;

    public GameObject SteerController;
    public GameObject GyroController;

    private GameController gameController;

    private Transform Player;

    void Start()
    {
        if (PlayerPrefs.GetInt("IsGyro", 0) == 1)
        {
            GyroController.SetActive(true);
            SteerController.SetActive(false);
        }
        else
        {
            GyroController.SetActive(false);
            SteerController.SetActive(true);
        }

        UIManager.Instance.HideLoading();
        controller = this;
        StartCoroutine(SetTimer());
        gameController = GetComponent<GameController>();
    }

    public static InputController Controller
	{
		get{ return controller; }
	}

	public void OnForwardPress()
	{
		if (isReverse.isOn)
		{
			forward = 0;
			reverse = 1;
		}
		else
		{
			reverse = 0;
			forward = 1;
		}
	}

	public void OnForwardUp()
	{
		reverse = 0;
		forward = 0;
	}

	public void OnHandbrakePress()
	{
		handbrake = 1;
		forward = 0;
	}

	public void OnHandbrakeUp()
	{
		handbrake = 0;
		// Update overwrites forward every frame, so this value only lasts until the next frame.
		forward = 1;
	}

	public void OnSteerLeftPress()
	{
		steerValue = -0.3f;
	}

	public void OnSteerLeftUp()
	{
		steerValue = 0;
	}

	public void OnSteerRightPress()
	{
		steerValue = 0.3f;
	}

	public void OnSteerRightUp()
	{
		steerValue = 0;
	}

	IEnumerator SetTimer()
	{
		timerLabel.text = string.Empty;
		yield return new WaitForSeconds(2f);
		int count = 3;
		// Four one-second passes: count 3, 2 and 1 show digits, then 0 shows "GO!" and starts the
		// game.
		for (int i = 0; i < 4; i++)
		{
			if (count == 0)
			{
				AudioManager.Instance.PlayRacePointEndSound();
				timerLabel.text = "GO!";
				GetComponent<GameController>().isGameRunning = true;
				handbrake = 0;
			}
			else
			{
				AudioManager.Instance.PlayRacePointSound();
				timerLabel.text = string.Empty + count;
			}
			yield return new WaitForSeconds(1f);
			count--;
		}
		timerLabel.text = string.Empty;
	}

    private void Update()
    {
        // The player is looked up by tag every frame until one exists.
        if (Player == null)
        {
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                Player = GameObject.FindGameObjectWithTag("Player").transform;
            }
            else
            {
                return;
            }
        }
        if (gameController.isGameRunning)
            UIManager.Instance.score = (int)((Player.localPosition.z + 222f) / 5f);
        ScoreLabel.text = "SCORE : " + UIManager.Instance.score;

        if (PlayerPrefs.GetInt("IsGyro", 0) == 1)
        {
            // Tilt is halved, so x = 0.6 gives 0.3, the same as a steer button.
            steerValue = Input.acceleration.x / 2f;
        }

        if (gameController.isGameRunning && handbrake == 0)
        {
            forward = 1;
        }
        else
        {
            forward = 0;
        }
    }
}
