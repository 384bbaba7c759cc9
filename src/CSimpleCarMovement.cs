/*
 * Drives the player car forward along z with a Rigidbody, shifts it sideways between the lane
 * transforms, and tracks the distance travelled. Each physics step, FixedUpdate sets the body
 * velocity from three fields: forward velocity scaled by booster_ratio, side_velocity from the
 * lane-change coroutine, and breaking_velocity from the brake coroutine. The other methods only
 * change those fields. Awake adds the companion managers and registers the player states before
 * entering WAIT. ref_character stays null until refresh_character sets it, so methods that read it
 * need that call first. Collision handlers pass HP, energy and siren changes on to the game
 * manager and the notifier.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class CSimpleCarMovement : MonoBehaviour
{
	/// <summary>
	/// Lane anchors; move_side treats lower indices as the left side and never steps outside the
	/// array.
	/// </summary>
	[SerializeField]
	private Transform[] lines = null;
	public Transform[] Lines
	{
		get { return lines; }
	}

	private CStateManager state_manager = null;
	/// <summary>
	/// Forward component of the car's motion, rebuilt by change_speed; FixedUpdate multiplies it by
	/// booster_ratio.
	/// </summary>
	public Vector3 velocity { get; private set; }
	/// <summary>
	/// Extra velocity added on top of the forward motion, driven by routine_break or
	/// change_break_velocity.
	/// </summary>
	public Vector3 breaking_velocity { get; private set; }
	public RefCharacter ref_character { get; private set; }
	public float goal_speed { get; private set; }

	private float mileage = 0f;

	public float Mileage
	{
		get
		{
			return mileage;
		}
	}

	/// <summary>
	/// z position taken as the baseline by reset_mileage; for example, baseline 10, z 150 and bonus
	/// 5 give mileage 145.
	/// </summary>
	private float dummy_mileage = 0f;
	private float bonus_mileage = 0f;

	private bool is_spin = false;
	private Vector3 side_velocity;

	private CPlayerAnimationController animation_controller = null;
	private Rigidbody body = null;

	/// <summary>
	/// The handles are kept so a new lane change or brake can stop the running one first.
	/// </summary>
	private Coroutine coroutine_move_other_line;
	private Coroutine coroutine_break;

	private int current_line_index = 0;

	/// <summary>
	/// Overwritten with 15% of speed by every change_speed call.
	/// </summary>
	[SerializeField]
	private float side_speed = 0f;

	private CPlayerEnergyManager energy_manager = null;
	private CPlayerSirenManager siren_manager = null;

	/// <summary>
	/// Target rotation that FixedUpdate slerps toward; lane changes tilt it and it returns to
	/// identity when they finish.
	/// </summary>
	private Quaternion to_rotation = Quaternion.identity;

	private CPlayerHPManager hp_manager = null;
	private float speed;
	private float booster_ratio = 1f;

	void Awake()
	{
		body = GetComponent<Rigidbody>();
		body.position = Vector3.zero;

		gameObject.AddComponent<CPlayerBonusManager>();
		gameObject.AddComponent<CPlayerCharacterChanger>();
		gameObject.AddComponent<CIngamePlayer>();
		energy_manager = gameObject.AddComponent<CPlayerEnergyManager>();
		siren_manager = gameObject.AddComponent<CPlayerSirenManager>();
		// Starts the car in the lane at index 1.
		current_line_index = 1;
		hp_manager = gameObject.AddComponent<CPlayerHPManager>();
		to_rotation = Quaternion.identity;

		state_manager = gameObject.AddComponent<CStateManager>();
		// States must be registered before change_state can enter one.
		state_manager.initialize(STATE_OBJECT_TYPE.ATTACH_TO_SINGLE_OBJECT);

		state_manager.add<CPlayerStateWait>(PLAYER_STATE.WAIT);
		state_manager.add<CPlayerStateReady>(PLAYER_STATE.READY);
		state_manager.add<CPlayerStateSpeedUp>(PLAYER_STATE.SPEEDUP);
		state_manager.add<CPlayerStateFuelEmpty>(PLAYER_STATE.FUEL_EMPTY);
		state_manager.add<CPlayerStateDie>(PLAYER_STATE.DIE);
		state_manager.add<CPlayerStateCrashed>(PLAYER_STATE.CRASHED);
		state_manager.add<CPlayerStateBooster>(PLAYER_STATE.BOOSTER);
		state_manager.add<CPlayerStateProtected>(PLAYER_STATE.PROTECTED);

		state_manager.change_state(PLAYER_STATE.WAIT);
	}

	public CPlayerAnimationController get_anicontroller()
	{
		// Looked up lazily; on_character_changed refreshes it when the child model is replaced.
		if (animation_controller == null)
		{
			animation_controller = gameObject.GetComponentInChildren<CPlayerAnimationController>();
		}

		return animation_controller;
	}

	/// <summary>
	/// Clears the sideways and braking motion and the tilt, but leaves forward speed, lane and
	/// mileage unchanged.
	/// </summary>
	public void reset()
	{
		GetComponent<CPlayerBonusManager>().reset();
		GetComponent<CPlayerTouchManager>().reset();

		side_velocity = Vector3.zero;
		breaking_velocity = Vector3.zero;

		to_rotation = Quaternion.identity;
	}

	public void start_driving(PLAYER_STATE begin_state)
	{
		// Restores normal time in case a previous run left it scaled.
		Time.timeScale = 1f;

		current_line_index = 1;
		bonus_mileage = 0f;

		velocity = Vector3.forward * speed;
		side_velocity = Vector3.zero;
		breaking_velocity = Vector3.zero;
		get_anicontroller().play("Run");

		CSingletonMonobehaviour<CGameManager>.Instance.start_distance_counting();

		state_manager.change_state(begin_state);
	}

	public void reset_mileage()
	{
		mileage = 0f;
		dummy_mileage = body.position.z;
	}

	/// <summary>
	/// Keeps velocity, side_speed and the wheel speed in step; for example, speed 20 gives velocity
	/// (0,0,20) and side_speed 3.
	/// </summary>
	private void change_speed(float speed)
	{
		this.speed = speed;
		velocity = Vector3.forward * this.speed;
		side_speed = this.speed * 0.15f;
		rotate_wheel(this.speed);
	}

	public void rotate_wheel(float wheel_speed)
	{
		GetComponentInChildren<CCharacterWheelManager>().update_speed(wheel_speed);
	}

	/// <summary>
	/// Caps at goal_speed; for example, speed 18, inc 5 and goal 20 give 20.
	/// </summary>
	public void increase_speed(float inc)
	{
		speed += inc;
		speed = Mathf.Clamp(speed, 0f, goal_speed);
		change_speed(speed);
	}

	/// <summary>
	/// Speed can't drop below goal_speed; for example, speed 12, inc 5 and goal 10 give 10.
	/// </summary>
	public void decrease_speed(float inc)
	{
		speed -= inc;
		speed = Mathf.Clamp(speed, goal_speed, int.MaxValue);
		change_speed(speed);
	}

	public void update_goal_speed(float goal)
	{
		goal_speed = goal;
	}

	public void update_speed(float speed)
	{
		change_speed(speed);
	}

	public void update_speed_by_ratio(float ratio)
	{
		change_speed(ref_character.max_speed * ratio);
	}

	public void reset_initial_speed()
	{
		update_speed(ref_character.max_speed);
	}

	/// <summary>
	/// Pressing toward an edge lane does nothing and leaves any running lane change alone.
	/// </summary>
	public void move_side(bool is_left)
	{
		int move_index = current_line_index;

		if (is_left)
		{
			if (move_index <= 0)
			{
				return;
			}

			--move_index;
		}
		else
		{
			if (move_index >= (lines.Length - 1))
			{
				return;
			}

			++move_index;
		}

		restart_move_side(move_index);
	}

	/// <summary>
	/// The index updates at once, so a second press during a move counts from the target lane.
	/// Stopping the old coroutine keeps only one sideways motion active.
	/// </summary>
	public void restart_move_side(int line_index)
	{
		current_line_index = line_index;

		if (coroutine_move_other_line != null)
		{
			StopCoroutine(coroutine_move_other_line);
		}

		coroutine_move_other_line = StartCoroutine(move_other_line(line_index));
	}

	/// <summary>
	/// Moves only along x toward the lane, keeping y and z. The wait lasts distance / side_speed;
	/// for example, 3 units at side speed 3 take 1 second.
	/// </summary>
	private IEnumerator move_other_line(int line_index_to_move)
	{
		var to = lines[line_index_to_move].position;
		to.y = body.position.y;
		to.z = body.position.z;
		float distance = Vector3.Distance(body.position, to);
		float duration = distance / velocity.magnitude;
		float dir = 1f;

		if (lines[line_index_to_move].position.x < body.position.x)
		{
			dir = -1f;
		}

		side_velocity = Vector3.right * dir * side_speed;
		duration = distance / side_speed;
		// The tilt sign follows the direction, so the car steers left for dir -1 and right for dir
		// 1.
		float steering_angle = RefGlobal.find("g_player_steering_angle").val;
		to_rotation = Quaternion.AngleAxis(steering_angle * dir, Vector3.up);

		yield return new WaitForSeconds(duration);

		// Snaps x onto the lane so that drift from the timed physics steps doesn't build up.
		side_velocity = Vector3.zero;

		var body_pos = body.position;
		body_pos.x = to.x;
		body.position = body_pos;
		to_rotation = Quaternion.identity;
	}

	/// <summary>
	/// Casts forward from a point ahead of the body at a fixed height of 0.5, and hits only the
	/// obstacle layer.
	/// </summary>
	private bool raycast(out RaycastHit hit, float max_distance)
	{
		var pos = body.position;
		pos.z = pos.z + 0.73f;
		pos.y = 0.5f;

		Ray ray = new Ray(pos, Vector3.forward);

		return Physics.Raycast(ray, out hit, max_distance, 1 << LayerMask.NameToLayer("obstacle"));
	}

	/// <summary>
	/// Clears forward and sideways motion only; breaking_velocity, booster_ratio and any brake
	/// coroutine keep going.
	/// </summary>
	public void stop()
	{
		velocity = Vector3.zero;
		side_velocity = Vector3.zero;
		if (coroutine_move_other_line != null)
		{
			StopCoroutine(coroutine_move_other_line);
		}
	}

	/// <summary>
	/// Runs two phases, each of the given duration. First it ramps breaking_velocity from zero to
	/// minus half the forward velocity at the start while spinning at 1050 degrees per second. Then
	/// it ramps back to zero. For example, with forward velocity 20, the car ends phase one at net
	/// 10.
	/// </summary>
	private IEnumerator routine_break(float duration)
	{
		is_spin = true;
		breaking_velocity = Vector3.zero;

		Vector3 from = Vector3.zero;
		Vector3 to = velocity * -0.5f;
		float time = 0f;

		while (time < duration)
		{
			time += Time.deltaTime;
			breaking_velocity = Vector3.Lerp(from, to, time / duration);
			transform.Rotate(Vector3.up, 300f * Time.deltaTime * 3.5f);
			yield return null;
		}

		is_spin = false;
		// Undoes the accumulated spin before the recovery phase.
		transform.rotation = Quaternion.identity;

		time = 0f;

		while (time < duration)
		{
			time += Time.deltaTime;
			breaking_velocity = Vector3.Lerp(to, from, time / duration);
			yield return null;
		}

		breaking_velocity = Vector3.zero;
	}

	public void on_slow()
	{
		// Only one brake may run, so that on_fast can stop it.
		if (coroutine_break != null)
		{
			StopCoroutine(coroutine_break);
		}

		coroutine_break = StartCoroutine(routine_break(0.5f));
	}
    private void on_touch_ended(float direction)
    {

    }

	/// <summary>
	/// Cancels any brake and its extra velocity, then sets the multiplier applied to forward
	/// velocity and get_current_speed.
	/// </summary>
	public void on_fast(float ratio)
	{
		if (coroutine_break != null)
		{
			StopCoroutine(coroutine_break);
			breaking_velocity = Vector3.zero;
		}

		booster_ratio = ratio;
	}

	/// <summary>
	/// Returns the distance to the nearest obstacle ahead, or 20 when none is within 20 units.
	/// </summary>
	public float get_collision_distance()
	{
		RaycastHit hit;
		if (raycast(out hit, 20f))
		{
			return hit.distance;
		}

		return 20f;
	}

	/// <summary>
	/// Replaces the bonus rather than adding to it; start_driving sets it back to zero.
	/// </summary>
	public void update_bonus_mileage(float distance)
	{
		bonus_mileage = distance;
	}

	void FixedUpdate()
	{
		// The three velocity parts are added together, and only the forward part is boosted.
		body.velocity = (velocity * booster_ratio) + side_velocity + breaking_velocity;
		body.rotation = Quaternion.Slerp(body.rotation, to_rotation, Time.deltaTime * 10f);
		mileage = body.position.z - dummy_mileage;
		mileage += bonus_mileage;

		CSingletonMonobehaviour<CGameManager>.Instance.update_player_position(body.position);
	}

	/// <summary>
	/// Includes the booster, unlike the plain speed field.
	/// </summary>
	public float get_current_speed()
	{
		return speed * booster_ratio;
	}

	public float get_max_speed()
	{
		return ref_character.max_speed;
	}

	public void change_velocity(Vector3 val)
	{
		velocity = val;
	}

	public void change_break_velocity(Vector3 val)
	{
		breaking_velocity = val;
	}

	public void on_collision_obstacle(GameObject col)
	{
		CSoundUtility.play("fx_crash");

		col.GetComponentInParent<CObjectMovement>().fly();
		col.GetComponentInParent<CObjectMovement>().rotate();
		CSingletonMonobehaviour<CGameManager>.Instance.cancel_combo();
		CSingletonMonobehaviour<CGameManager>.Instance.shake_camera();
	}

	public void on_damage()
	{
		// A car already at zero HP takes no more damage, so DIE is sent only once.
		if (hp_manager.current_hp <= 0)
		{
			return;
		}

		hp_manager.on_damage((int)RefGlobal.find("f_collision_damage").val);

		if (hp_manager.current_hp <= 0)
		{
			state_manager.send_state_message(PLAYER_MESSAGE.DIE);
		}
		else
		{
			// Scales the boosted speed by a percentage; for example, 20 at 50% gives 10.
			// update_speed skips the goal_speed clamp.
			float speed = get_current_speed() * RefGlobal.find("f_collision_break").val / 100f;
			update_speed(speed);
		}
	}

	public void on_collision_bonus(GameObject obj)
	{
		// The sound plays even when the siren is full and nothing is collected.
		CSoundUtility.play("fx_item");

		if (siren_manager.is_full())
		{
			return;
		}

		energy_manager.collect();

		// A full energy set is traded for one siren, and energy starts counting again.
		if (energy_manager.is_collect_all())
		{
			energy_manager.reset();
			siren_manager.increase();
		}

		notify_siren(true);
	}

	public void notify_siren(bool is_tweening)
	{
		CGameEventNotifier.update_energy_siren(energy_manager.get_total_count(), energy_manager.max_collection_count, siren_manager.get_current_count(), siren_manager.max_collection_count, is_tweening);
	}

	public bool can_use_siren()
	{
		return siren_manager.has_siren();
	}

	public void use_siren()
	{
		siren_manager.use();
		notify_siren(true);
	}

	public void on_collision_fuel(GameObject obj)
	{
		CSoundUtility.play("fx_item");

		CSingletonMonobehaviour<CGameManager>.Instance.on_fuel();
	}

	/// <summary>
	/// Reports the position after the frame's updates.
	/// </summary>
	void LateUpdate()
	{
		CGameEventNotifier.update_player_position(body.position);
	}

	public void on_character_changed()
	{
		animation_controller = gameObject.GetComponentInChildren<CPlayerAnimationController>();
	}

	/// <summary>
	/// Sets the goal speed, HP and siren capacity from the character, and switches off its lights
	/// and effects.
	/// </summary>
	public void refresh_character(RefCharacter refcharacter)
	{
		ref_character = refcharacter;
		goal_speed = ref_character.max_speed;

		hp_manager.reset(ref_character);
		energy_manager.reset();
		siren_manager.reset(ref_character);

		off_siren(gameObject);
		off_particles(gameObject);

		GetComponentInChildren<CCharacterWheelManager>().refresh();
	}

	/// <summary>
	/// Searches every descendant for the child named "Sub_light".
	/// </summary>
	public static void off_siren(GameObject character)
	{
		var obj = CGameUtility.find_about_all_children(character, "Sub_light");
		obj.SetActive(false);
	}

	/// <summary>
	/// Deactivates the game object of each particle system under the character.
	/// </summary>
	public static void off_particles(GameObject character)
	{
		var objs = character.GetComponentsInChildren<ParticleSystem>();

		for (int i = 0; i < objs.Length; ++i)
		{
			objs[i].gameObject.SetActive(false);
		}
	}
}
