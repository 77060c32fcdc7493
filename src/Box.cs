/*
 * Gives a box impact sounds and destruction that happen only while it is within 4 units of the
 * agent transform taken from the GameManager. Assigning ExplosionSfx makes a box explosive: a hard
 * hit or a DieByGiotin message explodes it, pushing nearby rigidbodies and shaking the camera. A
 * plain box only plays a pitched hit sound and shows its effect child, and is removed only by
 * DieByGiotin.
 */
using UnityEngine;

public class Box : MonoBehaviour {

    public AudioClip BoxSfx;
    public AudioClip ExplosionSfx;

    private AudioSource mAudio;
    private CameraFollow mCamFollow;
    private GameObject  mParticle;
    private Renderer mRenderer;
    private Collider2D mCollider;
    private Rigidbody2D mRigidbody;
    private Transform mPlayerTransform;

    void Awake() {
        mAudio = GetComponent<AudioSource>();
        mPlayerTransform = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AgentTrans;
        mCamFollow = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>();
        mRenderer = GetComponent<Renderer>();
        mCollider = GetComponent<Collider2D>();
        mRigidbody = GetComponent<Rigidbody2D>();

        // The first child, if any, is the effect object; without children, the null checks below
        // skip it.
        if(transform.childCount > 0)
            mParticle = transform.GetChild(0).gameObject;
    }

    void OnMouseDown() {
        
    }

    void OnCollisionEnter2D(Collision2D col) {

        float dist = Vector3.Distance(transform.position, mPlayerTransform.position);
        if (dist < 4) { //premis, kotak suara benturan hanya muncul jika berada didekat player currently: 4 unit
            if (ExplosionSfx) {
                // Squared speeds are compared: above 10 (about 3.16 units/s) explodes, and above 8
                // (about 2.83) only plays a sound, so a hit at 3.0 units/s, squared 9, plays the
                // hit sound.
                if (col.relativeVelocity.sqrMagnitude > 10) { //Velocity penghantaman relatif lebih besar dari 10, berati ekplosi
                    DestroyExplosiveBox(); //box yang bisa meledak
                }
                else if (col.relativeVelocity.sqrMagnitude > 8) { //variasi pitch untuk setiap red box
                    // Float Random.Range includes both bounds, giving a pitch from 0.5 to 2.5.
                    float rand = Random.Range(0, 2f);
                    mAudio.pitch = 0.5f + rand;
                    mAudio.PlayOneShot(BoxSfx);
                }
            }
            else {
                if (col.relativeVelocity.sqrMagnitude > 8) { //untuk box yang tidak meledak
                    float rand = Random.Range(0, 2f);
                    mAudio.pitch = 0.5f + rand;
                    mAudio.PlayOneShot(BoxSfx);

                    if (mParticle != null)
                        mParticle.SetActive(true);
                }
            }
        }
    }

    public void DieByGiotin() {

        float dist = Vector3.Distance(transform.position, mPlayerTransform.position);
        if (dist < 4) {

            if (ExplosionSfx != null) {
                DestroyExplosiveBox();
            }
            else {
                float rand = Random.Range(0, 2f);
                mAudio.pitch = 0.5f + rand;
                mAudio.PlayOneShot(BoxSfx);

                if (mParticle != null)
                    mParticle.SetActive(true);

                mRenderer.enabled = false;
                mCollider.enabled = false;
                mRigidbody.isKinematic = true;
                Destroy(gameObject, 2);
            }
        }
    }

    void DestroyExplosiveBox() {

        float rand = Random.Range(0, 1f);
        mAudio.pitch = 0.5f + rand;

        mAudio.PlayOneShot(ExplosionSfx, 1.5f);

        Explode();

        // The box is hidden and taken out of collisions at once but destroyed 2 seconds later,
        // which keeps its AudioSource alive while the clip plays.
        mRenderer.enabled = false;
        mCollider.enabled = false;
        mRigidbody.isKinematic = true;
        Destroy(gameObject, 2);
    }

    void Explode() {
        if (mParticle != null)
            mParticle.SetActive(true);

        Vector2 center = new Vector2(transform.position.x, transform.position.y);
        // This box's own collider is still enabled here, but its offset from the center is zero,
        // so normalizing it gives no push.
        Collider2D[] cols = Physics2D.OverlapCircleAll(center, 1.2f);

        foreach (Collider2D col in cols) {
            if (col != null && col.GetComponent<Rigidbody2D>() != null) {
                Vector2 dir = new Vector2(col.transform.position.x, col.transform.position.y) - center;
                // Every body in range gets the same 6.5 impulse regardless of its distance inside
                // the radius.
                col.GetComponent<Rigidbody2D>().AddForce(dir.normalized * 6.5f, ForceMode2D.Impulse);
            }
        }

        mCamFollow.Shake();
    }
}
