/*
 * Plays pooled coin effects and toggles a single crash effect. initialize must run first, because
 * it loads the prefabs and creates the pool and the live list. Each coin effect is taken from the
 * pool, shown for 0.5 seconds and returned, and clear returns any that are still showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CEffectManager : CSingletonMonobehaviour<CEffectManager> {
    //변수
    CGameObjectpool<GameObject> coin_effects;
    GameObject crash_effect;

    List<GameObject> live_effects;

    //함수
    public void initialize()
    {
        GameObject prefab = Resources.Load("prefab/ingame_prefab/drive_prop_coin_ef") as GameObject;
        // The factory makes each new pooled copy start inactive, so it stays hidden until
        // run_coin_effect places and enables it.
        this.coin_effects = new CGameObjectpool<GameObject>(2, prefab,
            delegate (GameObject src)
            {
                GameObject obj = Instantiate(src);
                obj.SetActive(false);
                return obj;
            });

        crash_effect = Instantiate(Resources.Load("prefab/map/drive_prop_glass_ef")) as GameObject;
        crash_effect.SetActive(false);

        live_effects = new List<GameObject>();
    }


    public void on_coin(Vector3 position)
    {
        StartCoroutine(run_coin_effect(position));
    }



    IEnumerator run_coin_effect(Vector3 position)
    {
        GameObject obj = coin_effects.pop();
        // Tracking the object lets clear return it if this coroutine is stopped before its wait
        // ends.
        live_effects.Add(obj);
        obj.transform.position = position + new Vector3(0f, 0f, -1f);
        obj.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        obj.SetActive(false);
        coin_effects.push(obj);
        live_effects.Remove(obj);
    }


    public void set_visible_crash_effect(bool flag)
    {
        crash_effect.SetActive(flag);
    }

    public void clear()
    {
        // The running effects are stopped here, so only this loop returns their objects.
        StopAllCoroutines();
        for (int i = 0; i < live_effects.Count; i++)
        {
            live_effects[i].SetActive(false);
            coin_effects.push(live_effects[i]);
        }
        live_effects.Clear();
    }







}
