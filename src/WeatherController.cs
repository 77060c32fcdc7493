/*
 * Shifts the clouds and darkens the camera's background in proportion to how far the agent has
 * dropped, and stops once the lightning object is active.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour
{
    public Transform AgentTrans;
    public Transform Clouds;
    public float CloudShiftFactor;
    public GameObject Lightning;

    private Camera mWeatherCam;
    private Vector3 mAgentStartPos;
    private Vector3 mWeatherStartPos;
    private Color mStartSkyColor;

    void Awake()
    {
        mWeatherCam = GetComponent<Camera>();
    }

	void Start () 
    {
	    mAgentStartPos = AgentTrans.position;
	    mWeatherStartPos = Clouds.localPosition;
	    mStartSkyColor = mWeatherCam.backgroundColor;
	}
	
	void Update () 
    {
	    if (!Lightning.activeSelf)
	    {
            // Example: a drop of 20 with CloudShiftFactor 0.5 shifts the clouds by 10.
            float shift = (mAgentStartPos.y - AgentTrans.position.y) * CloudShiftFactor;
            Clouds.localPosition = mWeatherStartPos + new Vector3(0.0f, shift);

            // A shift of 28 brings every color channel, alpha included, to zero.
            mWeatherCam.backgroundColor = mStartSkyColor - (mStartSkyColor * shift) / 28.0f;
            if (Clouds.localPosition.y > 10.0f && !Lightning.activeSelf)
            {
                Lightning.SetActive(true);
            }
        }
	}
}
