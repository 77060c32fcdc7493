/*
 * Moves the camera each frame either by shaking it or by easing toward its target. A Shake call
 * switches to shaking until the intensity runs out, and then following resumes.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public float FollowShiftY = -0.5f; //pergeseran between target and camera
    public Transform Target;
    public float LerpSpeed;
    public float Decay; //buat shake
    public float Intensity; //buat shake

    private Vector3 mOriginPosition; //buat shake
    private bool mEnableShake;
    private float mDecay; //for camera shake
    private float mIntensity; //for camera shake

	void Start () {
        mEnableShake = false;
        mOriginPosition = transform.position;
	}
	
	void Update () {
        if (mEnableShake)
            ShakeUpdate();
        else
            FollowUpdate();
	}

    public void Shake() {
        mIntensity = Intensity;
        mDecay = Decay;
        mEnableShake = true;
    }

    void ShakeUpdate() {

        if (mIntensity > 0) {
            transform.position = transform.position + Random.insideUnitSphere * mIntensity;
            // Intensity falls by Decay per second, so Intensity 0.2 with Decay 1 shakes for about
            // 0.2 s; the offsets add up instead of returning to a rest point.
            mIntensity -= mDecay * Time.deltaTime;
        }
        else {
            mEnableShake = false;
        }
    }

    void FollowUpdate() {

        Vector3 pos = new Vector3(mOriginPosition.x, Target.position.y + FollowShiftY, mOriginPosition.z);
        // Only y follows the target, while x and z stay at the start position; LerpSpeed is a
        // per-frame fraction, not scaled by deltaTime.
        transform.position = Vector3.Lerp(transform.position, pos, LerpSpeed);
    }
}
