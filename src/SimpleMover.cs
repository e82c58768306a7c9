/*
 * Moves and arms a single game unit. Update applies the frame-based motion: a local translation by
 * moveSpeed, the spin rates stored in rotSpeed, and optional turning toward and firing at
 * targetUnit. FixedUpdate applies physics steering through rigidbody velocity changes (seek or
 * follow-player, flee, hover, wander) and then caps the speed. The Movement stats are read once in
 * Start, but the Shoot, AI and Attributes stats are read from the connector on every use. The
 * easing helpers change rotation speed, scale and moveSpeed gradually by writing each eased value
 * back through a callback.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("PlanetGrind/SimpleMover")]
public class SimpleMover: MonoBehaviour 
{
	/// <summary>
	/// Local-space displacement in units per second, applied with Transform.Translate in Update
	/// rather than through physics.
	/// </summary>
	public Vector3 moveSpeed;
	public Rigidbody rBody;
	public GameUnitConnector connector;
	public GameUnitConnector targetUnit;

	public bool attack;
	public bool faceEnemy;
	public bool seek;
	/// <summary>
	/// Seeking stops pushing once the horizontal distance to the target is at or below this.
	/// </summary>
	public float targetSeekRadius = 5f;
	public bool flee;
	/// <summary>
	/// Fleeing pushes only while the horizontal distance to the target is under this.
	/// </summary>
	public float fleeSafeRadius = 300f;
	
	public bool hovering;
	public float hooverHeight = 3f;
	public float hooverDiff = 1f;
	public float hooverChangeTime = 2f;
	public float hooverChangeSpeed = 2f;
	/// <summary>
	/// World Y that hoover eases toward; it is drawn again every hooverChangeTime seconds.
	/// </summary>
	protected float newHooverHeight;
	public float maxAcceleration;
	public float maxSpeed;
	
	public bool wandering;
	public float wanderChangeDegrees;
	public float wanderChangeTime;
	public float wanderSpeedMultiplier;
	
	public bool followPlayer;
	
	/// <summary>
	/// Horizontal heading for wandering; wander turns it by random yaw steps.
	/// </summary>
	Vector3 wanderDirection = Vector3.forward;
	
	/// <summary>
	/// Set back to 1 at the start of every FixedUpdate; only wandering changes it, which scales the
	/// speed cap.
	/// </summary>
	private float speedMultiplier;
	/// <summary>
	/// Counts down each frame; a shot is allowed only when it has reached zero or less.
	/// </summary>
	private float shootTimer;
	private float hooverTimer;
	private float wanderTime;
    
    /// <summary>
    /// Maps each transform to a spin rate in Euler degrees per second, applied every Update.
    /// </summary>
    public Dictionary<Transform, Vector3> rotSpeed;
	void Start	()
	{
		rBody = gameObject.GetComponentInChildren<Rigidbody>();
		connector = gameObject.GetComponent<GameUnitConnector>();
		
		// The stat is a float flag: only a value of exactly 1 turns hovering on.
		hovering = connector["Movement"]["Hovering"].valueF == 1f;
		hooverHeight = connector["Movement"]["HoveringHeight"].valueF;
		hooverDiff = connector["Movement"]["HoveringDiff"].valueF;
		hooverChangeTime = connector["Movement"]["HoveringChangeTime"].valueF;
		hooverChangeSpeed = connector["Movement"]["HoveringChangeSpeed"].valueF;
		maxAcceleration = connector["Movement"]["MaxAcceleration"].valueF;
		
        // Used as the cap unless the Movement stats contain a MaxSpeed entry.
        maxSpeed = 100000f;
        if(connector["Movement"].stats.ContainsKey("MaxSpeed"))
            maxSpeed = connector["Movement"]["MaxSpeed"].valueF;
		
		// hooverTimer starts at zero, so the first hoover call draws a real terrain-based target
		// at once.
		newHooverHeight = hooverHeight;
        
        rotSpeed = new Dictionary<Transform, Vector3>();
	}
	void Update	()
	{
		// Hovering samples the terrain, so no motion happens until the terrain singleton exists.
		if(TheTerrain2.Self == null)
		{
			return;
		}
		shootTimer -= Time.deltaTime;
        
        foreach(KeyValuePair<Transform, Vector3> kv in rotSpeed)
        {
            kv.Key.Rotate(kv.Value*Time.deltaTime);
        }
        
		// Translate works in Space.Self by default, so moveSpeed is relative to the unit's own
		// axes.
		transform.Translate(moveSpeed*Time.deltaTime);
	
		if(faceEnemy)
		{
			faceTarget();
		}
		if(attack)
		{
			aggressive();
		}
	}
	
	void FixedUpdate ()
	{
		if(TheTerrain2.Self == null)
		{
			return;
		}
		speedMultiplier = 1f;
		// Seeking the target takes priority over following the player, but flee is applied as
		// well, so seek and flee can both push in the same step.
		if(seek) 
		{
			seekTarget();
		}
		else if(followPlayer)
		{
			seekPlayer();
		}
		
		if(flee)
		{
			fleeTarget();
		}
		if (hovering)
		{
			hoover();
		}
		// Example: with maxSpeed 10 and wanderSpeedMultiplier 0.5, a velocity of 8 is cut down to
		// 5 below.
		if (wandering)
		{
			speedMultiplier = wanderSpeedMultiplier;
			wander();
		}
		// This uses the Rigidbody on this GameObject, while applyForce and setKinematic use rBody,
		// which was found with GetComponentInChildren.
		Vector3 vel = rigidbody.velocity;
		
		// Only the length of the whole 3D velocity is clipped; its direction, vertical part
		// included, is kept.
		if(vel.magnitude > maxSpeed * speedMultiplier)
		{
			rigidbody.velocity = vel.normalized * maxSpeed * speedMultiplier;
		}
	}
    
    /// <summary>
    /// An empty name targets this transform; otherwise a child is looked up by name. The rate eases
    /// from the one already stored to the new one with a cubic curve, and each eased value is
    /// written into rotSpeed for Update to apply.
    /// </summary>
    public void setRotationSpeed(string target, Vector3 speed, float time)
    {
        Transform rotTarget = transform;
        if(target != string.Empty)
        {
            rotTarget = transform.FindChild(target);
        }
        
        Vector3 currSpeed = Vector3.zero;
        if(rotSpeed.ContainsKey(rotTarget))
        {
            currSpeed = rotSpeed[rotTarget];
        }
        
        Easing.easeVector3(currSpeed, speed, time, EasingType.InOutCubic).setOnEasingProgressVector3(
                delegate(Easing es, Vector3 val)
                {
                    rotSpeed[rotTarget] = val;
                }
            );
    }
    
    /// <summary>
    /// Sets this transform's rate at once, with no easing.
    /// </summary>
    public void setRotationSpeed(Vector3 speed)
	{
        rotSpeed[transform] = speed;
	}
    
    public void scaleTo(string target, Vector3 size, float time)
    {
        Transform scaleTarget = transform;
        if(target != string.Empty)
        {
            scaleTarget = transform.FindChild(target);
        }

        // Eases from the current local scale, so a second call made mid-ease starts from the scale
        // at that moment.
        Easing.easeVector3(scaleTarget.localScale, size, time, EasingType.InOutQuintic).setOnEasingProgressVector3(
                delegate(Easing es, Vector3 val)
                {
                    scaleTarget.transform.localScale = val;
                }
            );
    }
    
	public void setMovementSpeed (Vector3 speed, float time)
	{
        Easing.easeVector3(moveSpeed, speed, time, EasingType.InOutCubic).setOnEasingProgressVector3(
                delegate(Easing es, Vector3 val)
                {
                    moveSpeed = val;
                }
            );
        
	}
	/// <summary>
	/// Impulse mode changes momentum at once, so the same force has less effect on a heavier body.
	/// </summary>
	public void applyForce (Vector3 force, Vector3 torque)
	{
		rBody.AddForce(force, ForceMode.Impulse);
		rBody.AddTorque(torque, ForceMode.Impulse);
	}
	
	public void setKinematic(bool kine, bool grav)
	{
		rBody.isKinematic = kine;
		rBody.useGravity = grav;	
	}
	
	
	public void setMovementSpeed (Vector3 speed)
	{
		moveSpeed = speed;
	}
	public void stopAll (Vector3 speed)
	{
		moveSpeed = speed;
	}
	
	public void playerShoot()
	{
		// Aims from the main camera through the centre of the screen.
		_shoot(Camera.main.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2, 0f)));
	}
	public void objectShoot()
	{
		// Fires along -forward, as aggressive and faceTarget do, so the unit's front is its local
		// -Z.
		_shoot(new Ray(transform.position, transform.rotation*(Vector3.forward*-1f)));
	}
	
	
	public void _shoot(Ray direction)
	{
		float range = connector["Shoot"]["Range"].valueF;
		float rateOfFire = connector["Shoot"]["RateOfFire"].valueF;
		float damage = connector["Shoot"]["Damage"].valueF;
		float energyPerShoot = connector["Shoot"]["EnergyPerShoot"].valueF;
		float charge = connector["Shoot"]["Charge"].valueF;
		float impactForce = connector["Shoot"]["ImpactForce"].valueF;
		float spreadAngle = connector["Shoot"]["SpreadAngle"].valueF;
		
		string hitEffect = connector["Shoot"]["HitEffect"].valueS;
		string shootSfx = connector["Shoot"]["ShootSfx"].valueS;
		string failSfx = connector["Shoot"]["FailSfx"].valueS;
		
		Transform shootRay = transform.FindChild("ShootRay");
		
		// Seconds between shots; for example, a RateOfFire of 4 gives 0.25.
		float shootTime = 1f/rateOfFire;
		
		
		// A charge of -1 means unlimited energy. For example, with charge 10 and EnergyPerShoot 3
		// the shot fires and charge becomes 7, while with charge 2 it is blocked.
		if((charge == -1 || charge-energyPerShoot >= 0) && shootTimer <= 0 )
		{
			// The difference of two uniform values lies in [-1, 1] and clusters near 0, so the
			// spread is up to ±spreadAngle degrees and is mostly small.
			float yaw = (UnityEngine.Random.value - UnityEngine.Random.value) * spreadAngle;
			float pitch = (UnityEngine.Random.value - UnityEngine.Random.value) * spreadAngle;
			direction.direction = Quaternion.Euler(pitch,yaw,0f) * direction.direction;
			Ray dr = direction;
			Debug.DrawRay(dr.origin,dr.direction*30f,Color.red);
			// The cooldown restarts even when the ray hits nothing.
			shootTimer = shootTime;
			RaycastHit hit;
			int sensorLayer = (1 << LayerMask.NameToLayer("Sensors"));
			// The inverted mask hits every layer except Sensors, so sensor spheres never stop a
			// shot.
			sensorLayer = ~sensorLayer;
			if(Physics.Raycast(dr, out hit, range, sensorLayer))
			{
				if (shootRay != null)
				{
					// The Y scale is half the distance from this unit to the hit point; for
					// example, a hit 20 units away gives 10.
					float scaleShoot = (hit.point - transform.position).magnitude/2f;
					shootRay.localScale = new Vector3(1,scaleShoot,1);
					// LookAt points the ray's local Z at the hit, and the 90° turn about X brings
					// its local Y into line with the shot.
					shootRay.transform.LookAt(hit.point);
					shootRay.transform.Rotate(90f,0f,0f);
					// After 0.07 seconds the Y scale is set back to zero, which hides the ray.
					Easing.easeFloat(0f, 1f, 0.07f, EasingType.Linear).setOnEasingComplete(
						delegate()
						{
							shootRay.localScale = new Vector3(1,0,1);
						});
				}
				ResourceManager.loadAndDestroyNonPooled(hitEffect, hit.point, Quaternion.identity, 2f);

				if(hit.rigidbody != null)
				{
					dr.direction.Normalize();
					// The impulse is applied at the hit point, so it can spin the body as well as
					// push it.
					hit.rigidbody.AddForceAtPosition(dr.direction*impactForce,hit.point,ForceMode.Impulse);
					// Damage is dealt only when the hit body's GameObject has a SimpleMover.
					SimpleMover damageTaker = hit.rigidbody.gameObject.GetComponent<SimpleMover>();
					if(damageTaker != null)
					{
						damageTaker.damageMe(damage);
					}
				}
			}
			if(charge != -1) charge -=energyPerShoot;
			// The charge is written back even when unlimited, in which case it stays -1.
			connector["Shoot"]["Charge"].valueF = charge;
		}
	}
	
	/// <summary>
	/// Subtracts damage from the Life stat and sends DIE when the result is at most zero, otherwise
	/// HIT; for example, life 5 and damage 5 give 0 and DIE. Hits after death send DIE again.
	/// </summary>
	public void damageMe(float damage)
	{
		float life = connector["Attributes"]["Life"].valueF;
		life-=damage;
		connector["Attributes"]["Life"].valueF = life;
		if(life <= 0f)
		{
			MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN, connector.gameUnit.getID(), "DIE", "");
		}
		else
		{
			MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN, connector.gameUnit.getID(), "HIT", "");
		}
	}
	
	public void hoover()
	{		
		// Gravity is turned off on every call; the height is controlled directly below instead.
		rigidbody.useGravity = false;
		if(hooverTimer <= 0f)
		{
			// The target is the terrain height plus hooverHeight plus a random offset within
			// ±hooverDiff.
			newHooverHeight = TheTerrain2.Self.GetTerrainHeightAtWorldPoint(transform.position.x,transform.position.z) + hooverHeight + (UnityEngine.Random.value - UnityEngine.Random.value)*hooverDiff;
			hooverTimer = hooverChangeTime;
		}
		// This runs from FixedUpdate, where Time.deltaTime gives the fixed step. For example, y
		// 10, target 14, speed 2 and step 0.02 give t 0.04 and a new y of 10.16.
		float posY = Mathf.Lerp(transform.position.y, newHooverHeight,Time.deltaTime*hooverChangeSpeed);
		transform.position = new Vector3(transform.position.x, posY ,transform.position.z);
		hooverTimer-=Time.deltaTime;
	}
	public void aggressive()
	{
		if(targetUnit==null)
		{
			return;
		}
		
		Vector3 directionToOpp = targetUnit.transform.position - transform.position;
		Vector3 forward = transform.forward*-1;
		float attackAngle = connector["AI"]["ShootConeAngle"].valueF;
		// The shot fires when the target is within ShootConeAngle degrees of the -forward axis;
		// _shoot's cooldown and charge check still limit the rate.
		if(Vector3.Angle(directionToOpp, forward) <= attackAngle)
		{
			objectShoot();
		}
	}
	
	public void faceTarget()
	{
		if(targetUnit==null)
		{
			return;
		}
		// Looking along self minus target turns -forward toward the target; the Slerp factor of
		// deltaTime × 4 makes the turn gradual.
		Vector3 dest = transform.position - targetUnit.transform.position;
		Quaternion rot;
		rot = new Quaternion();
		rot.SetLookRotation(dest);
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime*4f);
	}
	public void seekTarget()
	{
		if(targetUnit==null)
		{
			return;
		}
		Vector3 destination = targetUnit.transform.position - transform.position;
		// Only the horizontal direction is used, so slopes do not change the push.
		destination = new Vector3(destination.x,0,destination.z);
		float distance = destination.magnitude;	
		if(distance <= targetSeekRadius) return;
		destination.Normalize();
		// VelocityChange ignores mass. For example, maxAcceleration 10 and a step of 0.02 add 0.2
		// units per second each step.
		destination = destination * maxAcceleration * Time.fixedDeltaTime;
		rigidbody.AddForce(destination,ForceMode.VelocityChange);
	}
	
    public void seekPlayer()
    {
        // The player is looked up by name on every physics step; GameObject.Find returns null if
        // no such object exists.
        GameObject player = GameObject.Find("Player_FP2");
        Vector3 destination = player.transform.position - transform.position;
        destination = new Vector3(destination.x,0,destination.z);
        float distance = destination.magnitude; 
        if(distance <= targetSeekRadius) return;
        destination.Normalize();
        destination = destination * maxAcceleration * Time.fixedDeltaTime;
        rigidbody.AddForce(destination,ForceMode.VelocityChange);	
    }
	
	public void fleeTarget()
	{
		if(targetUnit==null)
		{
			return;
		}
		// Points away from the target; otherwise this is the same as seekTarget.
		Vector3 destination = transform.position - targetUnit.transform.position;
		destination = new Vector3(destination.x,0,destination.z);
		float distance = destination.magnitude;	
		if(distance >= fleeSafeRadius) return;
		destination.Normalize();
		destination = destination * maxAcceleration * Time.fixedDeltaTime;
		rigidbody.AddForce(destination,ForceMode.VelocityChange);
	}
	
	public void wander()	
	{
		
		if(wanderTime <= 0f)
		{
			// Every wanderChangeTime seconds the heading turns by a random yaw of up to
			// ±wanderChangeDegrees.
			float deltaXRot = (UnityEngine.Random.value - UnityEngine.Random.value)*wanderChangeDegrees;
			wanderDirection = Quaternion.Euler(0,deltaXRot,0) * wanderDirection;
			wanderTime = wanderChangeTime;
		}
		Vector3 accelleration = wanderDirection;
		accelleration.Normalize();
		accelleration*=maxAcceleration* Time.fixedDeltaTime;
		rigidbody.AddForce(accelleration, ForceMode.VelocityChange);
		wanderTime -= Time.fixedDeltaTime;
			
	}

}
