/*
 * Allows one continue per run by default: can_continue holds while the used count is below 1, and
 * reset_continue_count clears the used count.
 */
using UnityEngine;

public class CPlayingContinueManager {
    int max_available_continue_count;
    int current_continue_count;

    public CPlayingContinueManager() {
        max_available_continue_count = 1;
        current_continue_count = 0;
    }

    public bool can_continue() {
        return current_continue_count < max_available_continue_count;
    }

    public void plus_continue_count() {
        current_continue_count++;
    }

    public void reset_continue_count() {
        current_continue_count = 0;
    }
}
