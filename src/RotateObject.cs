using UnityEngine;

// Spins the object around its up axis at a fixed speed.
// Setting 'rotate' to false stops the rotation.
public class RotateObject : MonoBehaviour
{
	public bool rotate = true;

	private void Start()
	{
		rotate = true;
	}

	private void Update()
	{
		if (rotate)
		{
			transform.Rotate(Vector3.up * 7f * Time.deltaTime);
		}
	}
}
