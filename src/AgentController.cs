using UnityEngine;

/// <summary>
/// Player controller: reads input in Update, applies physics in FixedUpdate, and reports death to
/// GameManager once.
/// </summary>
public class AgentController : MonoBehaviour {

    public AudioClip JumpSfx;
    public AudioClip RunSfx;
    public AudioClip DieSfx;
    public AudioClip StartSfx;

    public float MaxSpeed; //maximum speed of horizontal movement

    public Transform GroundCheck; //empty object on the floor
    public LayerMask WhatIsGround; //colliders to check, eg. floor

    private Animator anim;		//kontrol animasi karakter
    private float mMoveHorizontal;	//horizontal speed (from keyboard)
    private float mGroundRadius = .05f; //setting radius untuk collider bawah

    public float JumpForce; //force vertical when jumping button pressed
    private bool mJump; //is jump button pressed

    public float StepTime; //time value between walk step sound
    private float mLastStepTime; //last time walk step sound formed

    private GameManager mGameManager; 
    private AudioSource mAudio;
    private Rigidbody2D mRigidbody;

    private CameraFollow mCamFollow;

    public bool IsDead { get; set; }
    public bool FacingRight { get; private set; } //if the player is facing right
    public bool IsGrounded { get; private set; } //if the player is grounded

    [PelsaNia.Debug]
    public float CurrentSpeed { get { return GetComponent<Rigidbody2D>().velocity.magnitude; } }

    void Awake() {

        // Requires objects tagged "GameManager" and "MainCamera" in the scene, or Awake throws.
        mGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        mCamFollow = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>();
        mAudio = GetComponent<AudioSource>();
        mRigidbody = GetComponent<Rigidbody2D>();

    }

	void Start () {

        anim = GetComponent<Animator>();
        FacingRight = true;
        IsGrounded = false;
        IsDead = false;

        mJump = false; //initial condition for not jumping

        mAudio.PlayOneShot(StartSfx);
	}

	void Update () {
        if (IsDead)
            return;
        //jika tombol jump pada keyboard dipenlok
        if (IsGrounded && Input.GetButtonDown("Jump")) {
            mJump = true;
        }

        //kecepatan horizontal karakter karena keyboard; while no key is held, the speed that
        //GuiManager.ButtonUpdate set this frame from the on-screen buttons stays
        float axis = Input.GetAxis("Horizontal");
        if (axis != 0)
            mMoveHorizontal = axis;

        //parameter jika ada tempat kecepatan horizontal diatur
        if (transform.position.y > 1.0f) {
            mMoveHorizontal = 0.0f;
        }

        float absMoveHorizont = Mathf.Abs(mMoveHorizontal);

        anim.SetFloat("Speed", absMoveHorizont); //mengirimkan inforamsi kecepatan ke state diagram

        if (IsGrounded && (absMoveHorizont > 0)) {
            MakeFootsteps(); //play sound when agent move
        }

        // Leaving the band from -2.5 to 2.5 on x kills the player.
        DeadzoneCheck();
	}

    void FixedUpdate() {

        if (IsDead)
            return;

        //Mendeteksi apakah collider pada GroundCheck menyentuh collider yang berbentuk circle, Mengabaikan collider pada diirinya sendiri
        IsGrounded = Physics2D.OverlapCircle(GroundCheck.position, mGroundRadius, WhatIsGround);
        

        //mentransmit informasi pada OnGround state
        anim.SetBool("OnGround", IsGrounded);

        //mentransmit inforamsi pada VSpeed state
        anim.SetFloat("VSpeed", mRigidbody.velocity.y);

        //jump mode
        if (mJump) {
            Jump();
            // Cleared right after use so one press gives exactly one impulse.
            mJump = false;
        }

        // Horizontal velocity is set directly each step while vertical velocity is kept, so
        // gravity and jumps still act.
        mRigidbody.velocity = new Vector2(mMoveHorizontal * MaxSpeed, mRigidbody.velocity.y);

        //merubah arah agent
        if (mMoveHorizontal > 0 && !FacingRight) //berjalan menuju kanan
        {
            Flip(); //flip to right
        }
        else if (mMoveHorizontal < 0 && FacingRight) { //berjalan menuju kiri
            Flip(); //flip to left
        }
    }

    /// <summary>
    /// Only sets the flag when grounded; the jump itself runs in the next FixedUpdate.
    /// </summary>
    public void JumpPressed() {

        if (IsGrounded)
            mJump = true;
    }

    public void SetHorizontalSpeed(float spd) {

        mMoveHorizontal = spd;
    }

    /// <summary>
    /// The IsDead guard keeps Die from running twice, which would report game over twice.
    /// </summary>
    void DeadzoneCheck() {

        float posX = transform.position.x;

        if (posX < -2.5f || posX > 2.5f) {
            if (!IsDead)
            Die();
        }
    }

    void MakeFootsteps() {
        // Plays at most one step sound per StepTime seconds, e.g. StepTime 0.3 gives about three
        // sounds a second.
        if (Time.time - mLastStepTime > StepTime) {
            mAudio.PlayOneShot(RunSfx, 1.0f);
            mLastStepTime = Time.time;
        }
    }

    void Jump() {

        mAudio.PlayOneShot(JumpSfx);

        //Menggunakan sistem force based (AddForce) untuk meloncat
        mRigidbody.AddForce(new Vector2(0.0f, JumpForce));
    }

    /// <summary>
    /// Called by name through SendMessage from Giotin.
    /// </summary>
    void DieByGiotin()
    {
        if(!IsDead)
            Die();
    }

    /// <summary>
    /// IsDead is set before InformGameOver so the score stops updating from the next frame.
    /// </summary>
    void Die() {

        mAudio.PlayOneShot(DieSfx);
        anim.SetBool("Die", true);
        IsDead = true;

        mCamFollow.Shake();

        mGameManager.InformGameOver();
    }

    void Flip() {
        FacingRight = !FacingRight; //trigger state

        Vector3 scale = transform.localScale;
        // Mirroring by negative scale also mirrors child objects.
        scale.x *= -1; //membalikkan sumbu horizontal agent
        transform.localScale = scale;
    }
}
