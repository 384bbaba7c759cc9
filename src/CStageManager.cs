/*
 * Picks the level row for a stage index, and moves to the next level once the reported player
 * distance reaches that level's distance.
 */
using System;
using System.Linq;
using UnityEngine;

public class CStageManager : MonoBehaviour
{
	public RefLevel ref_current_level { get; private set; }
	public int level = 0;

	public void reset_stage(int stage_index)
	{
		var levels = RefLevel.find(stage_index);

		// Unknown stage indices fall back to the last level.
		if (levels == null)
		{
			levels = RefLevel.find_last();
		}

		if (levels.Count <= 0)
		{
			throw new Exception("Invalid level!! level : " + stage_index);
		}

		ref_current_level = levels[0];
		level = ref_current_level.level;
	}

	public void update_player_distance(float distance)
	{
		// Advances one level per call.
		if (distance >= ref_current_level.distance)
		{
			move_next_stage();
		}
	}

	private void move_next_stage()
	{
		int next_stage_index = ref_current_level.level + 1;
		reset_stage(next_stage_index);
	}
}
