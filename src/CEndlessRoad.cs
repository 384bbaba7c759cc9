/*
 * Holds one road theme, instantiating its segment prefabs inactive and handing them out in a fixed
 * round-robin order. It counts these hand-outs so the caller can tell when the theme has reached
 * its repeat limit. It also keeps linked transition pieces for the caller to place after the last
 * segment, and a serializable group that loads segments by resource path and lays them out along
 * z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CEndlessRoad : MonoBehaviour {
    //변수
    enum MAP_SCROLL_STATE : byte
    {
        ENDLESS_SCROLLING = 0x00,
        SCROLL_TO_NEXTMAP = 0x01
    }

    MAP_SCROLL_STATE scrolling_state;


    [System.Serializable]
    class CRoadGroup
    {
        [SerializeField]
        public string[] road_objects_path;
        [SerializeField]
        public GameObject connection_road;

        public List<GameObject> road_objects { get; private set; }

        public void initialize(Transform parent)
        {
            road_objects = new List<GameObject>();

            for (int i = 0; i < road_objects_path.Length; i++)
            {
                // Each path is loaded through Resources.Load; an asset that is not a GameObject
                // would make the as cast give null.
                GameObject obj = Instantiate(Resources.Load(road_objects_path[i])) as GameObject;
                obj.transform.parent = parent;
                road_objects.Add(obj);
            }
        }
        public void set_active(bool flag)
        {
            for (int i = 0; i < road_objects.Count; i++)
                road_objects[i].SetActive(flag);

            if (connection_road != null)
                connection_road.SetActive(false);
        }

        public void update_position(Vector3 position)
        {
            // Segments are laid end to end 100 units apart on z, starting at the given position;
            // position is a struct copy, so the caller's vector is unchanged.
            for (int i = 0; i < road_objects.Count; i++)
            {
                road_objects[i].transform.position = position;
                position.z += 100f;
            }
        }
    }

    [SerializeField]
    CRoadGroup road_group;

    [SerializeField]
    GameObject[] prefab_road_objects;
    Queue<GameObject> road_queue;

    [SerializeField]
    GameObject[] prefab_linked_objects;
    List<GameObject> linked_objects;
    
    [SerializeField]
    int repeat_finish_count;

    int map_dequeue_count;

    CEndlessRoadGroupManager road_group_manager;

    bool is_allow_change_nextmap;

    //함수
    void Awake()
    {
        road_queue = new Queue<GameObject>();
        for (int i = 0; i < prefab_road_objects.Length; i++)
        {
            GameObject obj = Instantiate(prefab_road_objects[i]);
            obj.transform.parent = this.transform;
            obj.SetActive(false);
            road_queue.Enqueue(obj);
        }


        linked_objects = new List<GameObject>(); 
        for (int i = 0; i < prefab_linked_objects.Length; i++)
        {
            GameObject obj = Instantiate(prefab_linked_objects[i]);
            obj.transform.parent = this.transform;
            obj.SetActive(false);
            linked_objects.Add(obj);
        }

    }

    public GameObject get_nextroad()
    {
        // Moving the segment to the back of the queue reuses segments in order: with A, B and C,
        // the calls return A, B, C, A and so on.
        GameObject obj = road_queue.Dequeue();
        road_queue.Enqueue(obj);
        obj.SetActive(true);
        map_dequeue_count++;
        return obj;
    }

    public bool is_finished()
    {
        // With repeat_finish_count at 5, this becomes true after the fifth get_nextroad call; a
        // value of 0 makes it true at once.
        return map_dequeue_count >= repeat_finish_count;
    }

    public void reset_repeat_count()
    {
        map_dequeue_count = 0;
    }

    public int get_linked_road_count()
    {
        return linked_objects.Count;
    }


    public GameObject get_linked_road(int index)
    {
        // Activates the piece by index before returning it; an index outside linked_objects
        // throws.
        linked_objects[index].SetActive(true);

        return linked_objects[index];
    }


    private void attach_connection_map(GameObject last_object)
    {
        scrolling_state = MAP_SCROLL_STATE.SCROLL_TO_NEXTMAP;
        Vector3 position = road_group.connection_road.transform.position;
        position.z = last_object.transform.position.z + 100f;
        road_group.connection_road.transform.position = position;
        road_group.connection_road.SetActive(true);
    }
}
