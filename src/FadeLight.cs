/*
 * Dims a light linearly from intensity 4 at Awake to 0 after maxTime seconds, so with maxTime 30
 * the intensity is 2 fifteen seconds in.
 */
using UnityEngine;

#region FadeLight
public class FadeLight : MonoBehaviour
{
	public Light lightToDim;
	public float maxTime = 30.0f;
	
	float mStartTime;
	float mEndTime;
	
	void Awake()
	{
		mStartTime = Time.time;
		mEndTime = mStartTime + maxTime;
	}
	void Update()
	{
		if (lightToDim) {
			lightToDim.intensity = Mathf.InverseLerp (mEndTime, mStartTime, Time.time) * 4.0f;
		}
	}
}
#endregion
