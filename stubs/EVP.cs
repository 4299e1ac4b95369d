// Stand-in for the EVP vehicle-physics package, which is not here: the damage model is not
// rebuilt, and the car moves straight from InputController's values.
using UnityEngine;

namespace EVP
{
	public class VehicleDamage : MonoBehaviour
	{
		public void Repair() => Debug.Log(gameObject.name + " repaired");
	}

	public class VehicleController : MonoBehaviour
	{
		public float speed = 20;

		void FixedUpdate()
		{
			var input = InputController.Controller;
			float throttle = input.handbrake > 0 ? 0 : input.forward - input.reverse;
			transform.localPosition += new Vector3(input.steerValue, 0, throttle) * (speed * Time.deltaTime);
		}
	}
}
