/*
 * Turns mouse input into vertical swipe and tap events and sends them by SendMessage to every
 * object in notify_list. A press moves the state from END to BEGIN, and the movement is checked on
 * every frame while the button is held. A vertical move of more than 10 pixels within 1 second
 * counts as a swipe, with direction 1 for up and -1 for down, since mouse y grows upward. A
 * release without a swipe sends on_touch_ended.
 */
using System.Collections.Generic;
using UnityEngine;

public class CTouchSwipeManager : MonoBehaviour
{
	private enum TOUCH_STATE : byte
	{
		BEGIN = 0,
		MOVING = 1,
		END = 2,
	}

	private float touch_begin_time;
	private Vector2 touch_begin_pos;
	private TOUCH_STATE touch_state;
	private float min_swipe_distance;
	private float max_swipe_time;
	private float direction;

	[SerializeField]
	private List<GameObject> notify_list;

	void Awake()
	{
		min_swipe_distance = 10f;
		max_swipe_time = 1f;
	}

	void Start()
	{
		reset();
	}

	public void reset()
	{
		// END means idle and ready for a new press. reset also tells the listeners, with a "reset"
		// message.
		touch_state = TOUCH_STATE.END;
		direction = 0;
		broadcast("reset", 0);
	}

	private void touch_begin( Vector2 position )
	{
		touch_state = TOUCH_STATE.BEGIN;
		touch_begin_pos = position;
		touch_begin_time = Time.time;
	}

	private bool touch_end( Vector2 position )
	{
		float elapsed = Time.time - touch_begin_time;
		float distance = Mathf.Abs(position.y - touch_begin_pos.y);

		// Only the vertical distance counts, so a 50-pixel sideways drag with 5 pixels of rise is
		// no swipe.
		if( elapsed < max_swipe_time && distance > min_swipe_distance )
		{
			if( position.y - touch_begin_pos.y >= 0 )
			{
				direction = 1f;
			}
			else
			{
				direction = -1f;
			}

			touch_state = TOUCH_STATE.END;
			broadcast("on_swipe", direction);
			return true;
		}

		return false;
	}

	void Update()
	{
		on_update_pc();
	}

	private void on_update_pc()
	{
		if( touch_state == TOUCH_STATE.END )
		{
			if( Input.GetMouseButtonDown(0) )
			{
				touch_begin(Input.mousePosition);
			}
		}
		else if( Input.GetMouseButton(0) )
		{
			touch_end(Input.mousePosition);
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			touch_end(Input.mousePosition);

			// Still in BEGIN means the release did not complete a swipe, so it is reported as a
			// plain touch end.
			if( touch_state == TOUCH_STATE.BEGIN )
			{
				touch_state = TOUCH_STATE.END;
				broadcast("on_touch_ended", 0);
			}
		}
	}

	private void broadcast( string function, float direction )
	{
		for( int i = 0; i < notify_list.Count; i++ )
		{
			// By default SendMessage logs an error when a listed object has no method of this
			// name.
			notify_list[i].SendMessage(function, direction);
		}
	}
}
