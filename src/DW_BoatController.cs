/*
 * Each frame, Update moves the scalar MovementSpeed up toward movementSpeedMax, or down toward
 * half of it in reverse, by the sign of motodir, or decays it toward zero when motodir is zero or
 * braking is on, and mirrors this in the engine pitch. That speed is applied as a horizontal
 * velocity change, steering torque scales with ctrldir, and the wake particles follow speed as a
 * fraction of the cap. Sinking below boatNormalPositionHeighLimit.x or hitting the Ground layer
 * sets the shared lose flag. WindControl reads currentCameraIndex, which SetShipCamera keeps
 * wrapped.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class DW_BoatController : MonoBehaviour
{
    public Transform body;
    public Vector3 currentPosition;
    public int currentCameraIndex;

    public float MovementSpeed = 1400F;
    public SmoothFollow shipCamera;
    public float shakenowtime;
    public float deathHitRelativeVelocity = 10;
    public Vector2 boatNormalPositionHeighLimit = new Vector2(-3, 0.25f);
    public float minHitSoundSpeed = 2;
	public float 	shakvalue = 5;
	public float 	shakeSpeed = 10;
	public float 	movementSpeedMax = 100F;
	public float 	moveAddSpeed = 10;
	public float 	RotationSpeed = 20;
	public float 	minRoatationMoveSpeed = 1;
	public float 	speedPercent;
	public float 	motodir;
	public float 	ctrldir;
	public float 	onBrakeMotorScale = 1;
	public float 	normalBrakeTorqueMotorScale = 1;
	public AudioSource 	motosound;
    public AudioSource hitSound;
    public bool 	onBrakeState;
	private float 	brakeAdvance;
	public  float 	maxPitch = 1.5f;
	public  float 	lowPitch = 0.5f;
	public float 	addPitchSpeed = 1;
    public float resetSpeedTime;

    public Collider currentCameraTrigger;


    public Vector2 startLiftLimit;
    public ParticleSystem waterWaveTrail;
    public ParticleSystem waterWaveBack;

    /// <summary>
    /// Set in Awake, so GetSingle returns null before any boat wakes and the last woken boat if
    /// there are several.
    /// </summary>
    static DW_BoatController instance;

    public static DW_BoatController GetSingle()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
        body = transform;
    }
	// Use this for initialization
    void Start()
    {
        if (Main.GetSingle().isSoundOn)
        {
            motosound.Play();
            // Pitch starts at zero and Update raises it while motodir is positive.
            motosound.pitch = 0;
        }
        SetShipCamera(0);
    }

    void Update()
    {
 
        // The isLose check makes this fire only once per loss.
        if (body.position.y < boatNormalPositionHeighLimit.x && !Main.GetSingle().gamerunctrl.isLose)
        {
            Main.GetSingle().gamerunctrl.isLose = true;
            Debug.Log("out Position Limit -> " + transform.position.ToString() + " --> Limit " + boatNormalPositionHeighLimit + "In yatch " + gameObject.name);
        }
        if (Main.GetSingle().gamerunctrl.ispause)
        {
            motosound.volume = 0;
        }else
        {
            motosound.volume = 1;
        }


        if (motodir.FloatEquleZero() == false && onBrakeState == false)
        {
            if (motodir > 0)
            {
                // The two checks form a soft cap: below the cap speed grows at
                // motodir*moveAddSpeed per second, and at or above it, it falls at a fifth of that
                // rate. Example: moveAddSpeed 10, motodir 1, 0.1 s frame gives +1 below the cap
                // and -0.2 above it.
                if (MovementSpeed <= movementSpeedMax)
                {
                    MovementSpeed += motodir * moveAddSpeed * Time.deltaTime;
                }
                if (MovementSpeed >= movementSpeedMax)
                {
                    MovementSpeed -= motodir * moveAddSpeed * 0.2f * Time.deltaTime;
                }
                if (motosound.pitch < maxPitch)
                {
                    motosound.pitch += addPitchSpeed * Time.deltaTime;
                }
                else
                {
                    motosound.pitch -= addPitchSpeed * 0.2f * Time.deltaTime;
                }
            }
            if (motodir < 0)
            {
                // Reverse floor is half the cap, e.g. -50 for a cap of 100. motodir is negative
                // here, so the first step lowers speed and the second adds a fifth back.
                if (MovementSpeed >= -movementSpeedMax * 0.5f)
                {
                    MovementSpeed += motodir * moveAddSpeed * Time.deltaTime;
                }
                if (MovementSpeed <= -movementSpeedMax * 0.5f)
                {
                    MovementSpeed -= motodir * moveAddSpeed * 0.2f * Time.deltaTime;
                }
                if (motosound.pitch > lowPitch)
                {
                    motosound.pitch -= addPitchSpeed * Time.deltaTime;
                }
                else
                {
                    // Pitch is pinned at lowPitch once reached.
                    motosound.pitch = lowPitch;
                }
            }
        }
        else
        {
            if (onBrakeState)
            {
                // Braking adds onBrakeMotorScale to the decay factor, e.g. 1 + 1 = 2, so speed and
                // pitch fall twice as fast as when coasting.
                brakeAdvance = normalBrakeTorqueMotorScale + onBrakeMotorScale;

                // The opposing force is applied only while moving faster than
                // minRoatationMoveSpeed.
                if (GetComponent<Rigidbody>().velocity.magnitude > minRoatationMoveSpeed)
                {
                    GetComponent<Rigidbody>().AddForce(-GetComponent<Rigidbody>().velocity.normalized * onBrakeMotorScale * moveAddSpeed * Time.deltaTime, ForceMode.VelocityChange);
                }
            }
            else
            {
                brakeAdvance = normalBrakeTorqueMotorScale;
            }
            
            // MoveTowards stops at zero rather than crossing it.
            MovementSpeed = Mathf.MoveTowards(MovementSpeed, 0, moveAddSpeed * Time.deltaTime * brakeAdvance);
            motosound.pitch = Mathf.MoveTowards(motosound.pitch, 0, addPitchSpeed * Time.deltaTime * brakeAdvance);
        }

        // Drive is applied only while the hull is below height 0.25.
        if (body.position.y < 0.25f)
        {
            // The forward vector is flattened but not renormalized, so a pitched hull gets a
            // shorter push.
            Vector3 tempMoveingForce = (new Vector3(body.forward.x, 0, body.forward.z)) * MovementSpeed;
            GetComponent<Rigidbody>().AddForce(tempMoveingForce * Time.deltaTime, ForceMode.VelocityChange);
        }

        // On a win, motodir is zeroed and wake and steering updates are skipped; next frames fall
        // into the decay branch.
        if (Main.GetSingle().gamerunctrl.iswin)
        {
            motodir = 0;
            return;
        }
        if (Mathf.Abs( GetComponent<Rigidbody>().velocity.magnitude) < 0.1f)
        {
            waterWaveTrail.startSpeed = 0;
            waterWaveTrail.Stop();
            waterWaveBack.startSpeed = 0;
            waterWaveBack.Stop();
        }
        else
        {
            // speedPercent keeps the sign of MovementSpeed and can exceed 1 while above the cap.
            speedPercent = MovementSpeed / movementSpeedMax;
            if (MovementSpeed > 0)
            {
                if (waterWaveTrail.isStopped)
                {
                    waterWaveTrail.Play();
                }
                // Lifetime shrinks with speed, e.g. startLiftLimit (2, 1) at 50% gives 1.5.
                waterWaveTrail.startLifetime = startLiftLimit.x - Mathf.Abs(speedPercent) * startLiftLimit.y;
                waterWaveTrail.startSpeed = -0.6f * Mathf.Abs(speedPercent);
                waterWaveTrail.emissionRate = waterWaveTrail.maxParticles * Mathf.Abs(speedPercent);
            }
            else
            {
                if (waterWaveBack.isStopped)
                {
                    waterWaveBack.Play();
                }
                waterWaveBack.startLifetime = startLiftLimit.x - Mathf.Abs(speedPercent) * startLiftLimit.y;
                waterWaveBack.startSpeed = 2 * Mathf.Abs(speedPercent);
                waterWaveBack.emissionRate = waterWaveBack.maxParticles * Mathf.Abs(speedPercent);
            }
        }

        if (Mathf.Abs(MovementSpeed) > minRoatationMoveSpeed)
        {
            // Sign(MovementSpeed) flips steering in reverse, so the same ctrldir turns the other
            // way when backing up.
            GetComponent<Rigidbody>().AddTorque(0, Mathf.Sign(MovementSpeed) * ctrldir * RotationSpeed * Time.deltaTime, 0, ForceMode.VelocityChange);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Hit " + collision.relativeVelocity.magnitude);
        Debug.Log("Old MovementSpeed " + MovementSpeed);
        Debug.Log("new MovementSpeed " + MovementSpeed);

        // Impact magnitude pulls speed toward zero and can cross it, e.g. 5 with an 8 impact
        // becomes -3.
        if (MovementSpeed > 0)
        {
            MovementSpeed -= collision.relativeVelocity.magnitude;
        }
        else if (MovementSpeed < 0)
        {
            MovementSpeed += collision.relativeVelocity.magnitude;
        }
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            // The hit sound plays only on the first ground hit that causes the loss.
            if (!Main.GetSingle().gamerunctrl.isLose)
            {
                PlayHitSound();
                Main.GetSingle().gamerunctrl.isLose = true;
            }
            Debug.Log("relativeVelocity put off");
        }
        else
        {
            // While a "TimeReduce" tween is running, further hits neither play the sound nor call
            // TimeReduce.Show again.
            if (!UITween.GetIsTweening("TimeReduce"))
            {
                PlayHitSound();
                TimeReduce.Show();
            }
        }
    }
    public void NextShipCamera()
    {
        SetShipCamera(currentCameraIndex + 1);
    }
    public void SetShipCamera(int index)
    {
        // With no cameras the call returns and currentCameraIndex is left unchanged.
        if (shipCamera.cameraList.Count <= 0)
        {
            return;
        }
        // Wraps past the end, e.g. index 3 with three cameras selects camera 0.
        index = index % shipCamera.cameraList.Count;
        currentCameraIndex = index;
        shipCamera.ChangeCameraByName(shipCamera.cameraList[index].name);
    }

    private void PlayHitSound()
    {
        // Mute is re-read on each play, so a sound setting change takes effect on the next hit.
        hitSound.mute = !Main.GetSingle().isSoundOn;
        hitSound.loop = false;
        hitSound.Play();
    }
}
