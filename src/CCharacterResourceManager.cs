/*
 * Keeps one object pool per vehicle from the character table, keyed by its refitem idx. initialize
 * must run first: it creates both dictionaries, then load_all fills the pools from Resources. pop
 * hands out an active instance and records it under its idx in used_objects. push and clear_all
 * hide instances, park them under this object at zero local position and return them to their
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCharacterResourceManager : CSingletonMonobehaviour<CCharacterResourceManager>
{
    /// <summary>
    /// Filled once by load_all; a vehicle whose prefab fails to load gets no entry, so pop returns
    /// null for its idx.
    /// </summary>
    private Dictionary<int, CGameObjectpool<GameObject>> item_pool;
    private Dictionary<int, List<GameObject>> used_objects;

    public void initialize()
    {
        used_objects = new Dictionary<int, List<GameObject>>();

        item_pool = new Dictionary<int, CGameObjectpool<GameObject>>();
        load_all();
    }

    private void load_all()
    {
        for (int i = 0; i < CSingletonMonobehaviour<CTableManager>.Instance.characters.Count; i++)
        {
            RefCharacter table_item = CSingletonMonobehaviour<CTableManager>.Instance.characters[i];

            GameObject original = Resources.Load(string.Format("model/char_car/{0}",table_item.refitem.resource_name)) as GameObject;
            if( original == null )
            {
                Debug.LogError( string.Format("Invalid resource name. idx {0}   name {1}", table_item.refitem.idx, table_item.resource ));
                continue;
            }
            // 차량 당 하나의 pool을 만들어줘요~
            CGameObjectpool<GameObject> car_pool = new CGameObjectpool<GameObject>( 1, original, 
                (original_obj)=>{
                    // Factory the pool calls to make an instance: a hidden copy of the prefab,
                    // parented under the manager and given a wheel manager component.
                    GameObject obj = GameObject.Instantiate( original_obj );
                    obj.SetActive(false);
                    obj.transform.parent = this.transform;
                    // 현재 바퀴의 순서를 추적할 수단이 없으므로, wheel_manager는 동적으로 InGame에서 추가해줍니다.
                    obj.AddComponent<CCharacterWheelManager>();
                    return obj;
                });

            item_pool.Add(table_item.refitem.idx, car_pool);
        }
    }

    public GameObject pop( int refitem_idx )
    {
        if( item_pool.ContainsKey(refitem_idx) == false )
        {
            return null;
        }

        GameObject obj = item_pool[refitem_idx].pop();
        obj.SetActive(true);

        if( used_objects.ContainsKey( refitem_idx ) == false )
        {
            used_objects.Add( refitem_idx, new List<GameObject>() );
        }
        used_objects[refitem_idx].Add( obj );

        return obj;
    }

    public void push( int refitem_idx, GameObject obj )
    {
        // Requires that this idx was handed out by pop earlier, since both dictionaries are
        // indexed directly here.
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;

        obj.SetActive( false );
        item_pool[refitem_idx].push( obj );

        used_objects[refitem_idx].Remove( obj );
    }

    public void clear_all()
    {
        foreach( KeyValuePair<int, List<GameObject>> pair in used_objects )
        {
            for( int i=0;i<pair.Value.Count;++i )
            {
                GameObject obj = pair.Value[i];
                obj.transform.parent = this.transform;
                obj.transform.localPosition = Vector3.zero;

                obj.SetActive( false );

                // Pushes straight to the pool instead of calling push, which would remove from the
                // list being enumerated and break the foreach; the lists are emptied together by
                // the Clear below.
                item_pool[pair.Key].push( obj );
            }
        }

        used_objects.Clear();
    }
}
