/*
 * Singleton that owns the 2D UI prefab and every screen in it. create_ui loads and instantiates
 * the prefab once and calls initialize. initialize sizes the UI camera and registers each screen's
 * child object by UI_STATE, and by component type, after adding that component to it. Screens are
 * then opened and closed through show and hide, which skip no-op changes, keep latest_opened_ui
 * current and tell the banner manager. Static helpers bind NGUI press events and map 3D world
 * positions onto the UI camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUIManager : CSingletonMonobehaviour<CUIManager>
{
	Dictionary< UI_STATE, GameObject > ui_states;
	private Transform root;
	
	Dictionary<Type,GameObject> ui_states_by_type;	
	
	public Camera gui_camera{ get; private set; }
	public UI_STATE latest_opened_ui{get;private set;}
	
	private CBannerUIManager banner_ui_manager;
	
	public static void create_ui()
	{
		// A manager that already exists stops a second UI prefab from being created.
		if( FindObjectOfType<CUIManager>() != null )
		{
			return;
		}
		
		var res = Resources.Load("Export/UI_2D");
		var obj = Instantiate(res) as GameObject;
		obj.AddComponent<CUIManager>().initialize();
    }


	
	private void resize()
	{
		gui_camera.orthographicSize = get_resize_ratio();
	}

	
	public float get_3dcamera_ratio()
	{
		float height = Screen.height;
		float width  = Screen.width;
		float ratio  = height / width;

		// Screen height over width, scaled and clamped. At 1080x1920 portrait the ratio 1.778
		// gives 60. At 1080x2400 it gives 75, which is clamped to 67.
		float result = ratio * 33.75f;
		return Mathf.Clamp(result, 60, 67);
	}

	public float get_resize_ratio()
	{
		float height = Screen.height;
		float width  = Screen.width;
		float ratio  = height / width;
		float diff = 16.0f / 9.0f;

		// Only screens taller than 16:9 enlarge the UI camera. At 1080x2400, 2.222 / 1.778 gives
		// 1.25, and anything wider stays at 1.
		float result = 1;
		if( diff < ratio )
		{
			result = (ratio / diff);
		}
	
		return result;
	}

	public void initialize()
	{
		// The banner manager must exist before any show or hide, since both call into it.
		banner_ui_manager = gameObject.AddComponent<CBannerUIManager>();

		// 3D 카메라에서 UI영역을 제외.
		Camera.main.cullingMask &= ~( 1 << LayerMask.NameToLayer("UI") );

		gameObject.AddComponent<CAndroidGameExitManager>().initialize();
		
		ui_states = new Dictionary< UI_STATE, GameObject>();
		ui_states_by_type = new Dictionary<Type, GameObject>();
		root = transform.Find("Anchor_center");
		// gui_camera is needed by resize just below.
		gui_camera = transform.Find("Camera").GetComponent<Camera>();
		
		resize();
		
    	add_object<CMainMenuUI>(UI_STATE.MAIN_MENU, "main_button");
		add_object<CPlayUI>(UI_STATE.PLAY, "game");	
		add_object<CGameOverUI>(UI_STATE.GAME_RESULT, "main_result");	
		add_object<CUpgradeUI>(UI_STATE.UPGRADE, "car");	
		add_object<CGameOptionUI>(UI_STATE.OPTION, "popup_option");
		add_object<CExitUI>(UI_STATE.POPUP_EXIT, "popup_exit");
		add_object<CContinueUI>(UI_STATE.CONTINUE, "popup_continue");
		add_object<CPopupJump>(UI_STATE.POPUP_JUMP, "popup_jump");
		add_object<CCoinUI>(UI_STATE.COIN, "coin");
		add_object<CPopupNotenoughCoin>(UI_STATE.POPUP_NOT_ENOUGH_COIN, "popup_coin");
		add_object<CLoadingUI>(UI_STATE.LOADING, "loading");		
		add_object<CPopupCloudSaveResult>(UI_STATE.POPUP_UPLOAD, "popup_upload");	
		add_object<CPopupCloudLoadResult>(UI_STATE.POPUP_DOWNLOAD, "popup_download");
		add_object<CPopupMoreGames>(UI_STATE.MORE_GAME, "more_game");	
		add_object<CInappUI>(UI_STATE.INAPP_SHOP, "inapp");	
		add_object<CPopupBuy>(UI_STATE.POPUP_BUY, "popup_buy");	
		
		hide_all();
	}
	
	private void add_object( UI_STATE state, string ui_name )
	{
		ui_states.Add(state, find(ui_name));
	}
	
	/// <summary>
	/// Dictionary.Add throws when a state or a component type is registered twice. The object is
	/// switched off after the component is added.
	/// </summary>
	private void add_object<T>( UI_STATE state, string ui_name) where T: Component
	{
		var obj = find(ui_name).AddComponent<T>().gameObject;
		ui_states.Add(state, obj);
		ui_states_by_type.Add(typeof(T), obj);
		
		obj.SetActive(false);
	}
	
	private GameObject find( string name )
	{
		return root.Find(name).gameObject;
    }
	
	private bool is_exist( UI_STATE state )
	{
		return ui_states.ContainsKey(state);
	}
	

	
	public void show( UI_STATE state )
	{
		if( is_exist(state) == false )
		{
			return;
		}
		
		// An unknown or already active screen changes nothing, so the banner is not notified
		// twice.
		if( true == ui_states[state].activeSelf )
		{
			return;
		}
		
		ui_states[state].SetActive(true);
		latest_opened_ui = state;
		banner_ui_manager.on_visible(state);
	}
	
	public void hide( UI_STATE state )
	{
		if( is_exist(state) == false )
		{
			return;
		}
		
		if( false == ui_states[state].activeSelf )
		{
			return;
		}
		
		ui_states[state].SetActive(false);
		// latest_opened_ui is reset to NONE whichever screen is hidden, even when another screen
		// is still open.
		latest_opened_ui = UI_STATE.NONE;
		banner_ui_manager.on_hide();
	}
	
	public void hide_all()
	{
		// hide leaves the dictionary unchanged, so iterating over it here is allowed.
		foreach( var it in ui_states )
		{
			hide(it.Key);
		}
	}
	
	public GameObject get_object( UI_STATE state )
	{
		if( is_exist(state) == false )
		{
			return null;
		}
		
		return ui_states[state];
	}
	
	public T get_component<T>() where T: Component
	{
		// Returns null for a component type that initialize never registered.
		if( ui_states_by_type.ContainsKey(typeof(T)) == false )
		{
			return null;
		}
		
		return ui_states_by_type[typeof(T)].GetComponent<T>();
	}
	
	private string make_error_log( string[] path )
	{
		string result = string.Empty;
		// Joins the parts with a trailing slash: {"a","b"} gives "a/b/".
		foreach( string it in path )
		{
			result += string.Format("{0}/",it);
        }
		
		return result;
	}
	

	public static void add_button_event( GameObject obj, EventDelegate target )
	{
		if( obj == null )
		{
			return;
		}
		
		// Each call adds a new trigger that fires on press, not on click, so binding the same
		// object twice adds a second handler.
		var event_trigger = obj.AddComponent<UIEventTrigger>();
		event_trigger.onPress.Add(target);
	}
	
	public bool has_created( UI_STATE state )
	{
		return ui_states.ContainsKey(state);
	}
	
	public void set_position_on_screen( GameObject ui_obj, Vector3 obj_pos )
	{
		//3d오브젝트의 포지션을 viewport좌표계의 위치는 카메라 해상도가 변경되어도 그 비율이 유지되는 인터페이스
		var vp = Camera.main.WorldToViewportPoint(obj_pos);
		var world_pos = CSingletonMonobehaviour<CUIManager>.Instance.gui_camera.ViewportToWorldPoint(vp);
		// The UI object's own z is kept, so its draw depth does not change.
		world_pos.z = ui_obj.transform.position.z;
		ui_obj.transform.position = world_pos;
	}
	

}
