/*
 * Per-stage settings read from the stage table, with two lookups over the table manager's
 * stage_levels list. find returns the row for a stage, or the last row when none matches, so
 * stages beyond the table reuse the final settings. calculate_accum_distance adds up the
 * checkpoint distances of all earlier stages.
 */
using System.Collections;
using System.Collections.Generic;

public class RefStageLevel
{
    public RefStageLevel(Hashtable row)
    {
	stage_idx = int.Parse(CTableManager.get_data(row, "stage").ToString());
	player_speed = float.Parse(CTableManager.get_data(row, "speed").ToString());
	enemy_gap = float.Parse(CTableManager.get_data(row, "gap").ToString());
	checkpoint_distance = float.Parse(CTableManager.get_data(row, "checkpoint_distance").ToString());
	time_limit = float.Parse(CTableManager.get_data(row, "time_limit").ToString());
    }

    public int stage_idx { get; private set; }
    public float player_speed { get; private set; }
    public float enemy_gap { get; private set; }
    public float checkpoint_distance { get; private set; }
    public float time_limit { get; private set; }
	
	public static RefStageLevel find(int stage_idx)
	{
	// Exists and then Find each scan the list; if several rows share a stage index, the first one
	// is returned.
	if (CSingletonMonobehaviour<CTableManager>.Instance.stage_levels.Exists((RefStageLevel obj) => { return (obj.stage_idx == stage_idx); }))
	    {
		return CSingletonMonobehaviour<CTableManager>.Instance.stage_levels.Find((RefStageLevel obj) => { return (obj.stage_idx == stage_idx); });
	    }
	    else
	    {
		// Fallback to the last element of the list; with an empty list this indexes -1 and throws.
		int count = CSingletonMonobehaviour<CTableManager>.Instance.stage_levels.Count;
		return CSingletonMonobehaviour<CTableManager>.Instance.stage_levels[count-1];
	    }
	}
	
    public static float calculate_accum_distance(int stage_idx)
    {
	float distance = 0.0f;
	// Example: stages 1, 2 and 3 with distances 100, 150 and 200 and stage_idx 3 give 250, and
	// stage_idx 1 gives 0; list order does not affect the sum.
	List<RefStageLevel> stages = CSingletonMonobehaviour<CTableManager>.Instance.stage_levels.FindAll( (RefStageLevel obj) =>
	    { return (obj.stage_idx < stage_idx); });
	for(int i=0; i<stages.Count; i++)
	{
	    distance += stages[i].checkpoint_distance;
	}
	return distance;
    }
}
