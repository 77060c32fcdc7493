/*
 * A collectible that counts itself once when the object named Agent touches it while alive. It
 * tells the GameManager, then stops colliding and is destroyed after 1 second.
 */
using UnityEngine;

public class Crystal : MonoBehaviour {

    private Animator mAnimator;
    private bool mPicked;
    private AudioSource mAudioSrc;
    private GameManager mGameMan;
    private Collider2D mCollider;
    private Rigidbody2D mRigidbody;

	void Awake () {
        mAnimator = GetComponent<Animator>();
        mGameMan = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        mAudioSrc = GetComponent<AudioSource>();
        mCollider = GetComponent<Collider2D>();
        mRigidbody = GetComponent<Rigidbody2D>();
	}

    void Start() {
        mPicked = false;
    }

    void OnCollisionEnter2D(Collision2D col) {

        if (!mPicked) {
            if (col.gameObject.name == "Agent" && !mGameMan.Agent.IsDead) {
                Picked();
            }
        }

    }

    /// <summary>
    /// Picked itself does not check mPicked; that guard is in OnCollisionEnter2D.
    /// </summary>
    public void Picked() {
        mAnimator.SetBool("Picked", true);
        mAudioSrc.Play();
        mPicked = true;
        mGameMan.InformCrystalPicked();

        mCollider.enabled = false;
        mRigidbody.isKinematic = true;
        // The 1-second delay leaves the Picked animation and sound running before removal.
        Destroy(gameObject, 1);
    }
}
