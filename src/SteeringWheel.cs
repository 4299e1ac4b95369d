using UnityEngine;

// The steering control of the race's HUD; InputController.wheel holds it
public class SteeringWheel : MonoBehaviour
{
}
