/*
 * Slides the object back and forth along x between -7 and 7.
 */
using UnityEngine;

public  class TranslateObject : MonoBehaviour
{
	private void Update()
	{
		transform.position =  new Vector3(Mathf.PingPong(Time.time * 2, 14) - 7, transform.position.y, transform.position.z);
	}
}
