/*
 * Counts collected energy against a target that reset reads from the global entry g_energy_count;
 * is_collect_all is true once the count reaches that target.
 */
using UnityEngine;

public class CPlayerEnergyManager : MonoBehaviour {
	int collections = 0;
	public int max_collection_count { get; private set; }

	public void collect() {
		collections++;
	}

	public bool is_collect_all() {
		return collections >= max_collection_count;
	}

	public void reset() {
		max_collection_count = (int)RefGlobal.find ("g_energy_count").val;
		collections = 0;
	}

	public int get_total_count() {
		return collections;
	}
}
