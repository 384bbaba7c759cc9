/*
 * Checkpoint settings read from one table row as floats: distance, distance increase, fuel time
 * and fuel decrease. find returns the single instance held by CTableManager and does not search.
 */
using System.Collections;

public class RefStageCheckpoint
{
    public RefStageCheckpoint(Hashtable row)
    {
	// float.Parse throws if a cell is not a number, so all four columns must be filled.
	distance = float.Parse(CTableManager.get_data(row, "distance").ToString());
	increase_distance = float.Parse(CTableManager.get_data(row, "increase_distance").ToString());
	fuel_time = float.Parse(CTableManager.get_data(row, "fuel_time").ToString());
	decrease_fuel = float.Parse(CTableManager.get_data(row, "decrease_fuel").ToString());
    }

    public float distance { get; private set; }
    public float increase_distance { get; private set; }
    public float fuel_time { get; private set; }
    public float decrease_fuel { get; private set; }
	
    public static RefStageCheckpoint find()
    {
	return CSingletonMonobehaviour<CTableManager>.Instance.stage_checkpoint;
    }
}
