/*
 * Hides the background layer from the main camera during a booster by reacting to the static
 * booster start and end notifications.
 */
using UnityEngine;

public class CBoosterEffectManager : MonoBehaviour {
    //변수


    Transform player_tr;
    Camera main_camera;


	//함수
	void Awake() {

        main_camera = GameObject.Find("camera_root").GetComponentInChildren<Camera>();
        player_tr = FindObjectOfType<CSimpleCarMovement>().transform;

        CGameEventNotifier.on_start_booster_time += on_begin_booster;
        CGameEventNotifier.on_end_booster_time += on_end_booster;


    }


    void on_begin_booster()
    {
        // Renders every layer but UI and background; the end handler excludes only UI, so the
        // background returns.
        int mask = ~((1 << CLayerDefines.layer_UI) | (1 << CLayerDefines.layer_bg));
        main_camera.cullingMask = mask;
    }

    void on_end_booster()
    {
        int mask = ~((1 << CLayerDefines.layer_UI));
        main_camera.cullingMask = mask;
    }

}
