/*
 * Spawns road objects from one pool per RefItem and tracks the live ones, pushing each back to its
 * pool when it falls behind the player or is cleared. initialize must run first: it finds the game
 * manager, builds the spawn state machine fed by the booster events, and creates a pool for each
 * CAR and ITEM entry keyed by idx. Each object keeps that same key as enemy_index. spawn pops an
 * object, places it ahead of the player or gap beyond prev_object, then calls reset and
 * start_moving. Update recycles stragglers every frame, and most of the other public methods apply
 * one action to every live object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CObjectSpawnManager : MonoBehaviour
{
    private Queue<Int16> testdata_cars;
    private Queue<int> testdata_lines;
    private Queue<float> testdata_first_delays;

    private readonly Dictionary<short, List<UnityEngine.GameObject>> pooled_dic = new Dictionary<short, List<UnityEngine.GameObject>>();

    [SerializeField] private UnityEngine.GameObject fuel;
    /// <summary>
    /// Active objects in spawn order. Every path that removes an object also pushes it to the pool
    /// keyed by its enemy_index.
    /// </summary>
    List<CObjectMovement> live_objects;
    /// <summary>
    /// Keyed by RefItem idx, with alloc_function passed as each pool's allocator.
    /// </summary>
    Dictionary<int, CGameObjectpool<GameObject>> enemypool_by_type;

    Dictionary<int, CObjectMovement> latest_objects_by_lines;

    /// <summary>
    /// Lane transforms handed to every spawned CObjectMovement. Entry 0 also gives
    /// player_begin_position.
    /// </summary>
    [SerializeField] private Transform[] spawn_lines;
    [SerializeField] private Transform player;
    
    [SerializeField] private bool is_must_get_item;

    private int prev_line_index = -1;
    private int max_continuance_count = 7;

    private readonly short coin_index = 20;

    private float passed_z_position = 5f;

    private CGameManager game_manager;

    public Transform Player
    {
        get { return player; }
    }
    /// <summary>
    /// When set, spawn puts the new object gap units past this object's z. restart clears it.
    /// </summary>
    public CObjectMovement prev_object { get; set; }

    private Vector3 player_begin_position;

    [SerializeField]
    float initial_enemy_gap;

    /// <summary>
    /// Read by calculate_gap. update_enemy_gap replaces it and increase_level_enemy_gap adds to it.
    /// </summary>
    private float level_enemy_gap;

    CStateManager state_manager;

    int sameline_count = 0;
    public void initialize()
    {
        this.game_manager = FindObjectOfType<CGameManager>();
        if (this.game_manager == null)
        {
            Debug.LogError("Cannot find game manager.");
            return;
        }
        this.player_begin_position = this.spawn_lines[0].position;

        state_manager = this.gameObject.AddComponent<CStateManager>();
        state_manager.initialize(STATE_OBJECT_TYPE.ATTACH_TO_SINGLE_OBJECT);

        state_manager.add<CNormalSpawnState>(SPAWN_STATE.NORMAL);
        state_manager.add<CBonusSpawnState>(SPAWN_STATE.BONUS);
        state_manager.add<CSirenSpawnState>(SPAWN_STATE.SIREN);

        // Each booster event is passed on to the current spawn state as the matching
        // SPAWN_MESSAGE.
        CGameEventNotifier.on_start_booster_time += () =>
        {
            state_manager.send_state_message(SPAWN_MESSAGE.START_BOOSTER_TIME);
        };
        CGameEventNotifier.on_pre_end_booster_time += () =>
        {
            state_manager.send_state_message(SPAWN_MESSAGE.PRE_END_BOOSTER_TIME);
        };
        CGameEventNotifier.on_end_booster_time += () =>
         {
             state_manager.send_state_message(SPAWN_MESSAGE.END_BOOSTER_TIME);
         };

        this.live_objects = new List<CObjectMovement>();

        this.enemypool_by_type = new Dictionary<int, CGameObjectpool<GameObject>>(); //cars
        var item_types = new List<ITEM_TYPE>();
        item_types.Add(ITEM_TYPE.CAR);
        item_types.Add(ITEM_TYPE.ITEM);
        // Prefabs load from Resources under model/char_car/ by resource_name, so every CAR or ITEM
        // entry must have one there.
        var items = RefItem.find_items(item_types);
        for (Int16 i = 0; i < items.Count; ++i)
        {
            var prefab = Resources.Load(string.Format("model/char_car/{0}", items[i].resource_name)) as GameObject;
            this.enemypool_by_type.Add(items[i].idx, new CGameObjectpool<GameObject>(5, prefab, this.alloc_function));
        }

        this.latest_objects_by_lines = new Dictionary<int, CObjectMovement>();
    }

    public void increase_level_enemy_gap(float gap)
    {
        this.level_enemy_gap += gap;
    }
    
    public void update_enemy_gap(float gap)
    {
        this.level_enemy_gap = gap;
    }

    /// <summary>
    /// Hides the live objects and returns them to their pools, as clear_live_objects does.
    /// </summary>
    public void hide_all()
    {
        clear_live_objects();
    }

    /// <summary>
    /// Instantiates the prefab, keeps the prefab's name instead of Unity's (Clone) suffix, and
    /// calls initialize so the signal-light component exists. It returns the instance inactive at
    /// the origin.
    /// </summary>
    private GameObject alloc_function(GameObject prefab)
    {
        GameObject instance = (GameObject)Instantiate(prefab);
        instance.name = prefab.name;

        var moving = instance.GetComponent<CObjectMovement>();
        moving.initialize();
        instance.transform.position = Vector3.zero;
        instance.SetActive(false);
        return instance;
    }

    /// <summary>
    /// The list is emptied once after the loop, so the forward loop never sees removals.
    /// </summary>
    public void clear_live_objects()
    {
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            var type = this.live_objects[i].enemy_index;
            this.enemypool_by_type[type].push(this.live_objects[i].gameObject);
            this.live_objects[i].gameObject.SetActive(false);
        }
        this.live_objects.Clear();
    }

    /// <summary>
    /// Returns the spawn state to NORMAL, and clearing prev_object makes the next spawn use
    /// g_spawn_distance again.
    /// </summary>
    public void restart(bool is_continue)
    {
        this.latest_objects_by_lines.Clear();
        this.prev_object = null;

        state_manager.change_state(SPAWN_STATE.NORMAL);
    }

    private float get_distance(CObjectMovement enemy1, CObjectMovement enemy2)
    {
        return Mathf.Abs(enemy1.transform.position.z - enemy2.transform.position.z);
    }

    /// <summary>
    /// Finds the nearest other live object in the same lane by absolute z distance, whether ahead
    /// or behind. Only objects closer than 50 count; otherwise it returns null.
    /// </summary>
    private CObjectMovement get_front_object(CObjectMovement enemy)
    {
        var picked_object = (CObjectMovement)null;
        var distance = 50f;
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            if (enemy.gameObject == this.live_objects[i].gameObject)
            {
                continue;
            }
            var other = this.live_objects[i];
            if (other.line_index != enemy.line_index)
            {
                continue;
            }

            var d = Mathf.Abs(other.tr.position.z - enemy.tr.position.z);
            if (d < distance)
            {
                distance = d;
                picked_object = other;
            }
        }

        return picked_object;
    }

    /// <summary>
    /// Runs the same search over lanes exactly one away, with a limit of 100. From lane 1, both
    /// lanes 0 and 2 qualify; from lane 0, only lane 1 does.
    /// </summary>
    private CObjectMovement get_side_front_object(CObjectMovement enemy)
    {
        var picked_object = (CObjectMovement)null;
        var distance = 100f;
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            if (enemy.gameObject == this.live_objects[i].gameObject)
            {
                continue;
            }
            var other = this.live_objects[i];
            if (other.line_index == enemy.line_index)
            {
                continue;
            }
            var line_gap = Mathf.Abs(other.line_index - enemy.line_index);
            if (line_gap != 1)
            {
                continue;   //exception case...
            }
            var d = Mathf.Abs(other.tr.position.z - enemy.tr.position.z);
            if (d < distance)
            {
                distance = d;
                picked_object = other;
            }
        }
        return picked_object;
    }

    private void Update()
    {
        this.restore_outside_objects();
    }

    //gap 얼마나 벌여져 생성되는가?
    //allow_side_moving : 중간 차선이고, 플레이어를 인식했을 경우 좌우측으로 밀릴 때 
    public GameObject spawn(int line_index, RefItem refitem, float gap, bool allow_side_moving)
    {
        // -1 asks MirotraRandom for a lane between 0 and spawn_lines.Length - 1.
        if (line_index == -1)
        {
            line_index = MirotraRandom.random(0, this.spawn_lines.Length - 1);
        }
        // start_moving later stores refitem.idx as enemy_index, which sends the object back to
        // this same pool.
        var enemy = this.enemypool_by_type[refitem.idx].pop();
        var moving = enemy.GetComponent<CObjectMovement>();
        this.live_objects.Add(moving);
        var light_box = CGameUtility.find_about_all_children(enemy, "light_box");
        if(light_box!=null)
            light_box.SetActive(false);
        //position
        var position = moving.body.position;

        // Places the object g_spawn_distance ahead of the player, with x within 0.3 of the lane.
        // Both body and transform are set so it appears there at once.
        position.z = this.player.position.z + RefGlobal.find("g_spawn_distance").val;
        var lane_x = spawn_lines[line_index].position.x;
        position.x = MirotraRandom.random(lane_x - 0.3f, lane_x + 0.3f);

        moving.body.position = position;
        moving.transform.position = position;

        //display
        moving.gameObject.SetActive(true);

        //각각의 차 속도 랜덤하기
        float defaultSpeed = RefGlobal.find("g_npc_speed").val;
        // Both bounds are truncated to int; for example, g_npc_speed 10 gives 5 and 13.
        int minSpeed = (int)(defaultSpeed * 0.5f);
        int maxSpeed = (int)(defaultSpeed + 3);
        int rand = MirotraRandom.random(minSpeed, maxSpeed);
        if (refitem.item_type == ITEM_TYPE.ITEM)
        { rand = 0; } //아이템이면 멈추기
        moving.update_speed(rand);
        moving.enabled = true;
        // reset restores direction +z before start_moving stores the lanes and may start a
        // lane-change routine.
        moving.reset();
        moving.start_moving(spawn_lines, line_index, refitem.idx, allow_side_moving);        
        // Overrides the spawn distance; for example, a previous object at z 120 with gap 15 puts
        // this one at 135. Only the body position is changed here.
        if (this.prev_object != null)
        {
            var prev_pos = moving.body.position;
            prev_pos.z = this.prev_object.body.position.z + gap;
            moving.body.position = prev_pos;
        }
                
        return enemy;


    }

    /// <summary>
    /// Keeps checkpoint-tagged objects. Matches are collected first because restore_to_pool removes
    /// from live_objects.
    /// </summary>
    public void destroy_all_enemies ()
    {
        List<CObjectMovement> destroy_list = new List<CObjectMovement>();
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            if (this.live_objects[i].gameObject.CompareTag("checkpoint") == false)
            {
                destroy_list.Add(this.live_objects[i]);
            }
        }

        for (int i = 0; i < destroy_list.Count; ++i)
        {
            var item = destroy_list[i];
            restore_to_pool(item.gameObject);
        }
    }

    //pooling system
    void restore_outside_objects()
    {
        var ready_destroy = new List<CObjectMovement>();
        var begin_z = this.player.position.z - 5;
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            if (this.live_objects[i].tr.position.z <= begin_z)
            {
                ready_destroy.Add(this.live_objects[i]);
            }
        }

        for (int i = 0; i < ready_destroy.Count; ++i)
        {
            ready_destroy[i].gameObject.SetActive(false);
            ready_destroy[i].gameObject.transform.position = Vector3.zero;
            var ref_idx = ready_destroy[i].GetComponent<CObjectMovement>().enemy_index;
            this.enemypool_by_type[ref_idx].push(ready_destroy[i].gameObject);
            this.live_objects.Remove(ready_destroy[i]);
        }
    }

    /// <summary>
    /// Disabling each CObjectMovement halts its FixedUpdate. The objects stay in live_objects.
    /// </summary>
    public void stop()
    {
        this.StopAllCoroutines();
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            this.live_objects[i].enabled = false;
        }
    }

    /// <summary>
    /// An object without CObjectMovement is logged and left untouched.
    /// </summary>
    public void restore_to_pool(GameObject obj)
    {
        var moving = obj.GetComponent<CObjectMovement>();
        if (moving == null)
        {
            Debug.LogError("Cannot restore! This object is not pooling object. " + obj.name);
            return;
        }
        this.enemypool_by_type[moving.enemy_index].push(obj);
        this.live_objects.Remove(moving);
        obj.SetActive(false);
    }

    /// <summary>
    /// True when any live object tagged item is at or below passed_z_position.
    /// </summary>
    private bool is_passed_item()
    {
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            if (this.live_objects[i].tag.CompareTo("item") != 0)
            {
                continue;
            }
            if (this.live_objects[i].tr.position.z <= this.passed_z_position)
            {
                return true;
            }
        }
        return false;
    }

    public float calculate_gap()
    {
        return this.level_enemy_gap;
    }

    /// <summary>
    /// Returns the earliest spawned object still live, since spawn appends and removals keep the
    /// order. The list must not be empty.
    /// </summary>
    public CObjectMovement get_first_object()
    {
        return this.live_objects[0];
    }

    /// <summary>
    /// Each object checks its own lane and type, so only centre-lane non-ITEM objects move.
    /// </summary>
    public void move_to_both_side ()
    {
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            this.live_objects[i].move_to_both_side();
        }
    }

    public void disable_line_moving ()
    {
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            this.live_objects[i].disable_line_moving();
        }
    }

    /// <summary>
    /// Zeroes forward speed only; side_direction is left as it is.
    /// </summary>
    public void stop_all_cars ()
    {
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            this.live_objects[i].update_speed(0);
        }
    }

    /// <summary>
    /// Restores each live object whose RefItem item_type matches. For example, ITEM clears pickups
    /// and leaves cars.
    /// </summary>
    public void destroy_all(ITEM_TYPE type)
    {
        var destroy_list = new List<CObjectMovement>();
        for (int i = 0; i < this.live_objects.Count; ++i)
        {
            var refitem = RefItem.find(this.live_objects[i].enemy_index);
            if (refitem.item_type == type)
            {
                destroy_list.Add(this.live_objects[i]);
            }
        }

        for (int i = 0; i < destroy_list.Count; ++i)
        {
            var item = destroy_list[i];
            restore_to_pool(item.gameObject);
        }
    }
}
