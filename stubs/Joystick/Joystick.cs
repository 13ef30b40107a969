// Stand-in for Joystick Pack's Joystick (the host or a test sets the stick with SetInput).
using UnityEngine;

public class Joystick : MonoBehaviour
{
	Vector2 _input;

	public Vector2 Direction => _input;

	// A disabled stick takes no input; a vector longer than 1 is cut to length 1.
	public void SetInput(Vector2 input)
	{
		if (enabled)
		{
			_input = input.magnitude > 1f ? input.normalized : input;
		}
	}
}
