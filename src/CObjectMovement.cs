/*
 * Moves one pooled road object (a car or an item) forward along z at a set speed, with an optional
 * sideways drift between the lane transforms it is given. The spawn manager calls initialize once
 * per instance, then reset and start_moving on every spawn, and start_moving relies on the
 * signal-light component that initialize adds. Lane changes run as coroutines that set
 * side_direction and line_index. FixedUpdate adds the forward and side velocities into the
 * kinematic body's position on every physics step. move_to_both_side instead pushes a centre-lane
 * car to an outer lane at a fixed side speed and angles it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CObjectMovement : MonoBehaviour
{
    public Transform tr { get; private set; }
    public Rigidbody body { get; private set; }
    /// <summary>
    /// Index into lines. refresh_side_velocity sets it to the target at the start of a side move,
    /// so during the move it already names the lane being entered.
    /// </summary>
    public int line_index { get; private  set; }

    [SerializeField] float speed;
    public float BodyLength
    {
        get
        {
            return body_lengh;
        }
    }
    [SerializeField] float body_lengh;
    /// <summary>
    /// RefItem idx this object was spawned for. The spawn manager uses it as the key of the pool
    /// the object goes back to.
    /// </summary>
    public int enemy_index { get; private set; }

    /// <summary>
    /// Forward unit vector: reset sets it to +z and invert_direction negates it. FixedUpdate scales
    /// it by speed.
    /// </summary>
    private Vector3 direction;
    /// <summary>
    /// Normalized lateral direction of a lane move, and zero when not moving sideways. FixedUpdate
    /// scales it by calculate_side_speed.
    /// </summary>
    private Vector3 side_direction;

    private CPlayerAnimationController animation_controller;
    private List<GameObject> shadow_objs;
    private Transform[] lines;

    /// <summary>
    /// Set by routine_move_to_both_side and cleared only by start_moving. While it is true, the
    /// side speed is a fixed 10.
    /// </summary>
    bool force_move_side = false;
    private Vector3 nextto_position;

    private void Awake()
    {
        this.tr = this.gameObject.transform;
        // Gathered once here so that set_visible_shadow can toggle the shadows in start_moving and
        // fly without searching again.
        this.shadow_objs = CGameUtility.find_objects_about_all_children(this.gameObject, "shadow");
        this.body = this.GetComponent<Rigidbody>();
    }

    public void initialize()
    {
        // Adds the signal-light component that start_moving, routine_random_change_line and
        // turn_to_side later fetch with GetComponent.
        this.gameObject.AddComponent<CSignalLightManager>();
    }
    private CPlayerAnimationController get_anicontroller()
    {
        if (this.animation_controller == null)
        {
            this.animation_controller = this.gameObject.GetComponentInChildren<CPlayerAnimationController>();
        }
        return animation_controller;
    }

    public void reset()
    {
        this.direction = new Vector3(0, 0, 1);
        this.side_direction = Vector3.zero;
    }

    /// <summary>
    /// Readies a popped object for a new run: it refreshes the wheels and lights, clears any forced
    /// side move, stores the lanes and the lane index, sets the collider, and zeroes the body's
    /// velocity and rotation. With allow_side_moving, it also starts a fresh lane-change attempt.
    /// </summary>
    public void start_moving(Transform[] lines, int line_index, int ref_npc_index, bool allow_side_moving)
    {
        var wheel = GetComponent<CCharacterWheelManager>();
        if (wheel != null)
        {
            wheel.refresh();
            wheel.update_speed(speed);
        }
        
        this.GetComponent<CSignalLightManager>().turn_off();
        this.nextto_position = Vector3.zero;
        this.force_move_side = false;

        this.line_index = line_index;
        this.lines = lines;
        this.enemy_index = ref_npc_index;

        // A BLANK sub type gets no collider. Every other type becomes a trigger, so contacts
        // arrive through OnTriggerEnter.
        if (RefItem.find(ref_npc_index).item_sub_type == ITEM_SUB_TYPE.BLANK)
        {
            this.GetComponent<Collider>().enabled = false;
        }
        else
        {
            this.GetComponent<Collider>().enabled = true;
            this.GetComponent<Collider>().isTrigger = true;
        }

        // Clears velocity and tilt left behind by fly or turn_to_side during an earlier use of
        // this pooled instance.
        this.body.velocity = Vector3.zero;
        this.body.rotation = Quaternion.identity;

        // Kinematic, so motion comes only from the position writes in FixedUpdate.
        this.body.isKinematic = true;
        set_visible_shadow(true);

        get_anicontroller().play("Run");

        if (allow_side_moving == true)
        {
            // Also ends any routine_move_to_both_side or routine_rotate still running on this
            // instance.
            this.StopAllCoroutines();
            this.StartCoroutine("routine_random_change_line");
        }
    }

    /// <summary>
    /// For each lane in turn, casts a ray backwards from this object's z at that lane's x and
    /// height 0.5, limited to the Player layer and to g_npc_change_line_max_distance. The first
    /// Player-tagged hit returns this z minus the player's z; for example, 40 minus 25 gives 15.
    /// Returns 0 when nothing is hit.
    /// </summary>
    private float calculate_distance_to_player ()
    {
        var distance = RefGlobal.find("g_npc_change_line_max_distance").val;

        for (int i = 0; i < lines.Length; ++i)
        {
            var position = this.body.position;
            position.x = lines[i].position.x;
            position.y = 0.5f;
            var ray = new Ray(position, Vector3.back);

            RaycastHit hit_info;
            if (Physics.Raycast(ray, out hit_info, distance, 1 << LayerMask.NameToLayer("Player")) == true)
            {
                if (hit_info.collider.gameObject.CompareTag("Player") == true)
                {//플레이어가 인식된거에요
                    var distance2 = this.body.position.z - hit_info.collider.gameObject.transform.position.z;
                    return distance2;
                }
            }
        }
        return 0f;
    }

    public void disable_line_moving()
    {
        this.StopCoroutine("routine_random_change_line");
    }

    /// <summary>
    /// The neighbour lane is chosen once at the start. Only when the level's chance_line roll
    /// passes does the object signal and wait. It moves only if the player is at least
    /// g_npc_change_line_min_distance behind and no Enemy lies toward that lane one second later.
    /// On any path that reaches the end, the signal is switched off.
    /// </summary>
    IEnumerator routine_random_change_line()
    {
        var distance = 0f;
        var side_line = get_side_line();

        var reflevel = CSingletonMonobehaviour<CGameManager>.Instance.find_level(RefItem.find(this.enemy_index).item_sub_type);
        var to_chance_line = false;
        if (MirotraRandom.random(reflevel.chance_line) == true)
        {
            to_chance_line = true;
            this.GetComponent<CSignalLightManager>().turn_on(this.line_index, side_line);
        }

        if (to_chance_line == true)
        {
            // Polls every 0.1 s. The loop exits only once a player is detected behind, or when the
            // coroutine is stopped.
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                distance = this.calculate_distance_to_player();
                if (distance > 0f)
                {
                    break;
                }
            }
            if (distance >= RefGlobal.find("g_npc_change_line_min_distance").val)
            {
                yield return new WaitForSeconds(1f);
                if (this.exist_cars_on_next_road(side_line) == false)
                {
                    var duration = this.refresh_side_velocity(side_line);
                    // The wait matches the travel time from refresh_side_velocity, and
                    // fix_horizontal_position then removes any leftover x error.
                    yield return new WaitForSeconds(duration);

                    this.side_direction = Vector3.zero;
                    this.fix_horizontal_position();
                }
            }
        }
        this.GetComponent<CSignalLightManager>().turn_off();
    }

    /// <summary>
    /// Lane 0 or below is offset 0.5 to the left, lane 2 or above 0.5 to the right, and any other
    /// lane uses its own position.
    /// </summary>
    private Vector3 get_position_to_move_side (int line)
    {
        if (line <= 0)
        {//left
            return lines[line].position + new Vector3(-0.5f, 0f, 0);
        }
        else if (line >= 2)
        {//right
            return lines[line].position + new Vector3(0.5f, 0f, 0);
        }
        return lines[line].position;    //CENTER
    }

    /// <summary>
    /// Measures from the current lane's transform rather than the object's real x, and switches
    /// line_index at once. It returns distance over side speed. For example, a target 2.5 units
    /// away at side speed 5 takes 0.5 s.
    /// </summary>
    private float refresh_side_velocity(int line)
    {
        var target_position = this.get_position_to_move_side(line);
        var direction = target_position - this.lines[this.line_index].position;
        this.side_direction = direction.normalized;
        this.line_index = line;

        return direction.magnitude / this.calculate_side_speed();
    }

    private void fix_horizontal_position ()
    {
        var position = this.transform.position;
        position.x = this.get_position_to_move_side(this.line_index).x;
        this.transform.position = position;
    }

    /// <summary>
    /// Acts only on an object in lane 1 whose RefItem type is not ITEM. It cancels the random lane
    /// change before restarting the push.
    /// </summary>
    public void move_to_both_side()
    {
        if (this.line_index != 1)
        {
            return;
        }
        if (RefItem.find(this.enemy_index).item_type == ITEM_TYPE.ITEM)
        {
            return;
        }

        disable_line_moving();
        this.StopCoroutine("routine_move_to_both_side");
        this.StartCoroutine("routine_move_to_both_side");
    }

    /// <summary>
    /// Chooses lane 0 or lane 2 from the MirotraRandom.random(50) result, and the forced speed of
    /// 10 sets the timing. For example, 2.5 units takes 0.25 s, after which lateral motion stops
    /// and the car is angled.
    /// </summary>
    IEnumerator routine_move_to_both_side()
    {
        var line = 0;
        if (MirotraRandom.random(50) == true)
        {
            line = 2;
        }
        this.force_move_side = true;
        var duration = this.refresh_side_velocity(line);
        yield return new WaitForSeconds(duration);
        
        this.side_direction = Vector3.zero;
        this.turn_to_side();
    }

    /// <summary>
    /// Yaws the car 15 degrees, negative in lane 0 and positive in any other lane, then snaps x and
    /// lights the brake light.
    /// </summary>
    public void turn_to_side()
    {
        var dir = 1f;
        if (line_index == 0)
        {
            dir = -1f;
        }
        this.body.rotation = Quaternion.AngleAxis(15f * dir, Vector3.up);

        this.fix_horizontal_position();
        GetComponent<CSignalLightManager>().turn_on_brake_light();
    }

    //다음 차선에 차량이 주행중인지?
    private bool exist_cars_on_next_road(int side_line)
    {
        // Y and z are zeroed on both ends, so the ray's length is only the x offset to the lane.
        // It starts from the real position and counts only Enemy-layer colliders in between.
        var next_position = this.lines[side_line].position;
        next_position.y = 0.5f;
        next_position.z = 0f;
        var self = this.transform.position;
        self.y = 0.5f;
        self.z = 0f;
        var gap = next_position - self;
        this.nextto_position = gap;
        var ray = new Ray(this.transform.position, gap.normalized);
        RaycastHit hit_info;
        return Physics.Raycast(ray, out hit_info, gap.magnitude, 1 << LayerMask.NameToLayer("Enemy"));
    }

    /// <summary>
    /// Lane 0 goes to 1. Lane 1 goes to 2 when MirotraRandom.random(50) is true, and to 0
    /// otherwise. Any other lane goes one lower.
    /// </summary>
    private int get_side_line()
    {
        if (line_index == 0)
        {            
            return line_index + 1;
        }
        else if (line_index == 1)   //center
        {
            if (MirotraRandom.random(50) == true)
            {
                return line_index + 1;
            }
        }
        return line_index - 1;
    }

    public void update_speed(float speed)
    {
        this.speed = speed;
    }

    public void invert_direction()
    {        
        this.direction = -this.direction;
    }

    float calculate_side_speed()
    {
        if (force_move_side == true)
        {
            return 10f;
        }
        return RefGlobal.find("g_npc_line_speed").val;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step. For example, speed 8 over 0.02 s moves
    /// 0.16 along direction.
    /// </summary>
    private void FixedUpdate()
    {
        var velocity = this.direction * this.speed;
        var velocity_side = this.side_direction * this.calculate_side_speed();

        this.body.position += (velocity + velocity_side) * Time.deltaTime;
    }

    /// <summary>
    /// Both objects must be tagged Enemy, and only the one behind (lower z) slows down. It takes
    /// the other's speed times g_npc_break_percent / 100; for example, 10 at 80 percent gives 8.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (this.tag.Equals("Enemy") == false)
        {
            return;
        }

        if (col.CompareTag("Enemy") == false)
        {
            return;
        }

        var other = col.GetComponent<CObjectMovement>();
        if (other.transform.position.z > this.transform.position.z)
        {
            var percent = RefGlobal.find("g_npc_break_percent").val / 100f;
            this.update_speed(other.speed * percent);
        }
    }

    /// <summary>
    /// Hands the body to physics with an upward impulse of 50. A later start_moving restores
    /// kinematic mode, the collider and the shadows.
    /// </summary>
    public void fly()
    {
        this.GetComponent<Collider>().enabled = false;

        this.set_visible_shadow(false);
        this.body.isKinematic = false;
        this.body.AddForce(Vector3.up * 50f, ForceMode.Impulse);

    }
    public void rotate()
    {
        this.StopCoroutine("routine_rotate");
        this.StartCoroutine("routine_rotate");
    }
    /// <summary>
    /// Spins about y for about 0.5 s at 750 degrees per second (300 × 2.5). The starting sign comes
    /// from the lane and is flipped when Random.Range(0, 101) gives one of the 50 values below 50.
    /// The rotation is reset to identity at the end.
    /// </summary>
    IEnumerator routine_rotate()
    {
        var dir = this.line_index == 0 ? -1f : 1f;
        if (UnityEngine.Random.Range(0, 101) < 50)
        {
            dir *= -1f;
        }
        var duration = 0.5f;
        var time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            this.transform.Rotate(Vector3.up, 300f * dir * Time.deltaTime * 2.5f);
            yield return null;
        }
        this.transform.rotation = Quaternion.identity;
    }

    private void set_visible_shadow(bool flag)
    {
        for (int i = 0; i < this.shadow_objs.Count; ++i)
        {
            this.shadow_objs[i].SetActive(flag);
        }
    }
}
