using UnityEngine;

namespace EVP
{
	public class VehicleManager : MonoBehaviour
	{
		// Pauses the race, or resumes it when it is paused
		public void OnPauseClick()
		{
			if (Time.timeScale > 0)
			{
				Time.timeScale = 0;
				UIManager.Instance.ShowPauseMenu();
			}
			else
			{
				Time.timeScale = 1;
				UIManager.Instance.HidePauseMenu();
			}
		}
	}
}
