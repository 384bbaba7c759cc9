using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A small state machine whose states are IState components on this same object, keyed by an enum
/// value. Leaving a state stops the coroutines it started, then calls its on_exit; the component
/// stays enabled.
/// </summary>
public class CStateManager : MonoBehaviour
{
    private Dictionary<System.Enum, IState> states;
    private IState current_state;

    /// <summary>
    /// ATTACH_TO_SINGLE_OBJECT, the only kind, keeps every state on this object (see add).
    /// </summary>
    public void initialize(STATE_OBJECT_TYPE object_type)
    {
        this.states = new Dictionary<System.Enum, IState>();
        this.current_state = null;
    }

    /// <summary>
    /// Adds the state's component to this object; its Awake runs here. A state may be added once.
    /// </summary>
    public void add<T>(System.Enum state) where T : MonoBehaviour, IState
    {
        T component = this.gameObject.AddComponent<T>();
        this.states.Add(state, component);
    }

    /// <summary>
    /// The new state is current before its on_enter runs, so messages and changes made from
    /// on_enter go to it.
    /// </summary>
    public void change_state(System.Enum state)
    {
        IState next_state = this.states[state];

        if (this.current_state != null)
        {
            ((MonoBehaviour)this.current_state).StopAllCoroutines();
            this.current_state.on_exit();
        }

        this.current_state = next_state;
        this.current_state.on_enter();
    }

    /// <summary>
    /// Passed to the current state only; before the first change_state it is dropped.
    /// </summary>
    public void send_state_message(System.Enum message, params object[] args)
    {
        if (this.current_state == null)
        {
            return;
        }

        this.current_state.on_message(message, args);
    }
}
