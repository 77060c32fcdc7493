/*
 * Drives an object that stays invisible for GioStartTime seconds, fades in at FadeInSpeed alpha
 * per second, then descends steadily, slowing near the agent and halting while frozen. Once it has
 * started, its audio grows louder as it nears the agent vertically. Anything tagged Player or Box
 * that enters its trigger is sent DieByGiotin.
 */
using UnityEngine;

public class Giotin : MonoBehaviour {

    public float FadeInSpeed = 1.0f;
    public float GioSpeed;
    public float GioStartTime = 3.0f;
    public float MaxSfxVolume = 0.6f;
    public Transform AgentTrans;

    private float mSpeed;

    private bool mStarted;
    private bool mFadeIn;
    private SpriteRenderer mGiotinSpriteRen;
    private float mAlpha;
    private BoxCollider2D mBoxCollider;
    private AudioSource mAudioSource;
    private bool mFreeze;

	void Awake () {
        mBoxCollider = GetComponent<BoxCollider2D>();
        mGiotinSpriteRen = GetComponent<SpriteRenderer>();
        mGiotinSpriteRen.color = new Color(1,1,1, mAlpha);
        mAudioSource = GetComponent<AudioSource>();
	}

    void Start() {
        mSpeed = GioSpeed;
        mAudioSource.enabled = false;
        Invoke("StartFadeIn", GioStartTime);
    }

	void Update () {

        if (mFadeIn) { //fade in animation
            mAlpha += FadeInSpeed * Time.deltaTime;
            mGiotinSpriteRen.color = new Color(1, 1, 1, mAlpha);

            if (mAlpha > 1.0f) {
                StartGiotin();
            }
        }
        else if (mStarted) {
            transform.position += Vector3.down * mSpeed * Time.deltaTime;

            float absDist = Mathf.Abs(transform.position.y - AgentTrans.position.y); //jarak vertikal dengan karakter
            // Volume ramps up inside MaxSfxVolume*4: with 0.6 the limit is 2.4, so a gap of 2.0
            // gives 0.4 and any gap up to 1.8 gives the full 0.6.
            float volume = Mathf.Clamp((MaxSfxVolume*4.0f) - absDist, 0, MaxSfxVolume); 
            mAudioSource.volume = volume;

            if (mFreeze) {
                // Speed is set after the move, so a change applies from the next frame.
                mSpeed = 0;
            }
            else {
                if (absDist < 1.7f) {
                    mSpeed = GioSpeed - 0.35f; //supaya lambat saat mendekati karakter
                }
                else {
                    mSpeed = GioSpeed;
                }
            }

        }
	}

    void OnTriggerEnter2D(Collider2D target) {

        if (target.tag == "Player" || target.tag == "Box") {
           target.gameObject.SendMessage("DieByGiotin", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Freeze() {
        // Cancelling the pending StopFreeze makes a new freeze last FreezeTime from this call
        // instead of ending at the earlier timer.
        CancelInvoke("StopFreeze");
        mFreeze = true;
        Invoke("StopFreeze", GameManager.FreezeTime);
    }

    void StopFreeze() {
        mFreeze = false;
    }

    void StartFadeIn() {
        mFadeIn = true;
    }

    void StartGiotin() {
        mFadeIn = false;
        mStarted = true;
        mBoxCollider.enabled = true;
        mAudioSource.enabled = true;
    }
}
