/*
 * Tracks how many sirens the player holds, from zero up to the character's max_siren. reset starts
 * a run with one siren, increase stops at the cap and use stops at zero.
 */
using UnityEngine;

public class CPlayerSirenManager : MonoBehaviour {
    int collections = 0;
    public int max_collection_count { get; private set; }

    public void increase() {
        if (is_full())
            return;

		collections++;
    }

    public void use() {
        if (collections <= 0)
            return;

        collections--;
    }

    public bool is_full() {
        return collections >= max_collection_count;
    }

    public void reset(RefCharacter refchar) {
        max_collection_count = refchar.max_siren;
        collections = 1;
    }

	public int get_current_count() {
		return collections;
	}

	public bool has_siren() {
        return collections > 0;
	}
}
