/*
 * Checks three rules of the game's classes that the other tests rely on: the state manager's order
 * of enter, message and exit calls, weighted picking from accumulated chances, and the
 * best-distance record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the game's own classes that the jobs rest on.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Records each call it gets as text, a message as its name and its argument count.
    /// </summary>
    public class Probe : MonoBehaviour, IState
    {
        public readonly List<string> calls = new List<string>();
        void IState.on_enter() { calls.Add("enter"); }
        void IState.on_exit() { calls.Add("exit"); }
        void IState.on_message(System.Enum message, params object[] args) { calls.Add(message + " " + args.Length); }
    }

    /// <summary>
    /// A separate type so two probes can sit on one object and be told apart by GetComponent.
    /// </summary>
    public class OtherProbe : Probe
    {
    }

    [Fact]
    public void state_machine_enters_exits_and_sends_messages_to_the_current_state()
    {
        Isolated.Run(() =>
        {
            var states = new GameObject("states").AddComponent<CStateManager>();
            states.initialize(STATE_OBJECT_TYPE.ATTACH_TO_SINGLE_OBJECT);
            states.add<Probe>(PLAYER_STATE.WAIT);
            states.add<OtherProbe>(PLAYER_STATE.SPEEDUP);
            // Sent before any state is current, so no probe records it.
            states.send_state_message(PLAYER_MESSAGE.RESET_SPEED);
            states.change_state(PLAYER_STATE.WAIT);
            states.send_state_message(PLAYER_MESSAGE.TAP_SCREEN, true, false);
            states.change_state(PLAYER_STATE.SPEEDUP);
            states.send_state_message(PLAYER_MESSAGE.DIE);

            // GetComponents<Probe>()[0] is the plain Probe added first, since OtherProbe also
            // matches Probe.
            Assert.Equal(new[] { "enter", "TAP_SCREEN 2", "exit" }, states.GetComponents<Probe>()[0].calls);
            Assert.Equal(new[] { "enter", "DIE 0" }, states.GetComponent<OtherProbe>().calls);
        });
    }

    static RefLevel level(int chance)
    {
        // Only the chance differs between the rows.
        return new RefLevel(new Hashtable { { "level", 1 }, { "item_sub_type", "CAR" }, { "distance", 0 }, { "chance", chance }, { "chance_line", 0 }, { "gap", 0 } });
    }

    [Fact]
    public void weighted_pick_follows_the_accumulated_chances()
    {
        Isolated.Run(() =>
        {
            var rows = new List<RefLevel> { level(30), level(0), level(70) };
            int accum = 0;
            foreach (var row in rows)
            {
                // Each row gets the running total before it and passes on its own, so the picks
                // are weighted by the 30, 0 and 70 chances.
                row.add_accum(accum);
                accum = row.accum;
            }
            // A fixed seed makes the 10000 draws repeat: the 30 row lands between 2700 and 3300,
            // the 0 row never, and every draw goes to the first or third row.
            Random.InitState(7);
            var counts = new Dictionary<RefLevel, int> { { rows[0], 0 }, { rows[1], 0 }, { rows[2], 0 } };
            for (int i = 0; i < 10000; i++)
            {
                counts[MirotraRandom.pick(rows)]++;
            }
            Assert.Equal(0, counts[rows[1]]);
            Assert.InRange(counts[rows[0]], 2700, 3300);
            Assert.Equal(10000, counts[rows[0]] + counts[rows[2]]);
        });
    }

    [Fact]
    public void record_keeps_the_best_distance()
    {
        var record = new CUserRecordData();
        // A lower distance leaves the best alone; a higher one replaces it.
        record.update_best_distance(500);
        record.update_best_distance(300);
        Assert.Equal(500, record.best_distance);
        record.update_best_distance(800);
        Assert.Equal(800, record.best_distance);
    }
}
