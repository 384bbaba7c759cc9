/*
 * Chains several road themes into one scrolling track. Segments from the current theme are placed
 * end to end 100 units apart along z in the scroll direction, and a new one is added each time the
 * actor passes a moving threshold. When the current theme reaches its repeat limit, its linked
 * pieces are placed next and the following theme takes over, wrapping back to the first. Call
 * initialize, then change_scroll_direction, then reset; if scroll_direction stays at 0, every
 * segment lands at z 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MapGroupManager는 다양한 맵들을 엮어 관리합니다 (예 : 도로<->터널)
/// 모두 동일한 순서로 진행하도록 합욱.
/// </summary>
public class CEndlessRoadGroupManager : MonoBehaviour {
    //변수
    int latest_road_index;
    int current_road_index;
    bool is_allow_change_nextmap;

    GameObject latest_road;
    List<CEndlessRoad> roads;

    [SerializeField]
    GameObject prefab_link_tunnel_01;
    GameObject tunnel_01;
    [SerializeField]
    GameObject prefab_link_tunnel_02;
    GameObject tunnel_02;


    float scroll_direction;
    float next_map_link_position;

    //함수
	public void initialize()
    {
        roads = new List<CEndlessRoad>();

        CEndlessRoad[] array = base.gameObject.GetComponentsInChildren<CEndlessRoad>();
        for (int i = 0; i < array.Length; i++)
        {
            // Roads are found by child name, so i 0 maps to map_01 and i 9 to map_10; each index
            // needs a direct child with that name.
            CEndlessRoad road = base.transform.Find(string.Format("map_{0:D2}", i + 1)).GetComponent<CEndlessRoad>();
            road.gameObject.SetActive(false);
            roads.Add(road);
        }

        roads[0].gameObject.SetActive(true);

        tunnel_01 = Instantiate(prefab_link_tunnel_01);
        tunnel_02 = Instantiate(prefab_link_tunnel_02);
        tunnel_01.SetActive(false);
        tunnel_02.SetActive(false);
    }

    public void reset()
    {
        current_road_index = 0;
        latest_road_index = 0;
        for (int i = 0; i < roads.Count; i++)
        {
            roads[i].gameObject.SetActive(false);

        }
        // Only the current theme stays active after a reset, and it counts its segments anew.
        roads[current_road_index].reset_repeat_count();
        roads[current_road_index].gameObject.SetActive(true);

        tunnel_01.SetActive(false);
        tunnel_02.SetActive(false);

        latest_road = null;
        // With latest_road cleared and forward scrolling, these four links place segments at z
        // -100, 0, 100 and 200.
        link_next_map();
        link_next_map();
        link_next_map();
        link_next_map();
    }


    public void change_scroll_direction(bool reverse)
    {
        if (reverse)
        {
            this.scroll_direction = -1f;
            this.next_map_link_position = -110f;


        }
        else
        {
            this.scroll_direction = 1f;
            this.next_map_link_position = 110f;
        }
    }




    public void update_actor_position(Vector3 position)
    {

        // Going forward, a threshold of 110 triggers once z reaches 110 and then moves to 210;
        // reverse mirrors this with -110 and -210. Each call links at most one segment.
        if (scroll_direction >= 1f)
        {
            if (position.z < next_map_link_position)
                return;
        }
        else
        {
            if (position.z > next_map_link_position)
                return;
        }

        next_map_link_position += (100f * scroll_direction);
        link_next_map();
    }


    public void change_map_thema()
    {
        int connect_maps_count = roads[current_road_index].get_linked_road_count();

        for(int i = 0; i < connect_maps_count; i++)
        {
            GameObject obj = roads[current_road_index].get_linked_road(i);
            set_next_road_position(obj);
        }

        // update_actor_position has already moved the threshold by one segment, so only the
        // remaining pieces are added here: three linked pieces add 200 going forward.
        next_map_link_position += ((connect_maps_count-1) * 100f * scroll_direction);

        if (current_road_index < roads.Count - 1)
        {
            current_road_index = current_road_index + 1;
        }
        else
        {
            current_road_index = 0;
        }

        roads[current_road_index].reset_repeat_count();
        roads[current_road_index].gameObject.SetActive(true);
    }

    void link_next_map()
    {
        if (roads[current_road_index].is_finished())
        {
            change_map_thema();
            return;
        }

        GameObject next_object = get_nextmap();

        set_next_road_position(next_object);

    }

    void set_next_road_position(GameObject obj)
    {
        if (latest_road == null)
        {
            // The first segment after a reset sits one segment behind the origin, against the
            // scroll direction; later segments follow latest_road.
            obj.transform.position = new Vector3(0f, 0f, -100f * scroll_direction);
        }
        else
        {
            obj.transform.position = latest_road.transform.position + new Vector3(0f, 0f, 100f * scroll_direction);
        }

        latest_road = obj;
        latest_road_index = current_road_index;
    }



    GameObject get_nextmap()
    {
        return roads[current_road_index].get_nextroad();
    }

}
