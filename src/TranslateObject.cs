using UnityEngine;

public class TranslateObject : MonoBehaviour
{
	// Update is called once per frame
	void Update () 
	{
		// PingPong over 0..14 minus 7 sweeps x between -7 and 7 at 2 units per second.
		transform.position = new Vector3(Mathf.PingPong(Time.time * 2, 14) - 7, transform.position.y, transform.position.z);
	}
}
