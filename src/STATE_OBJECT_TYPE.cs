/// <summary>
/// Where CStateManager keeps its state components.
/// </summary>
public enum STATE_OBJECT_TYPE
{
    /// <summary>
    /// Every state is a component on the state manager's own object.
    /// </summary>
    ATTACH_TO_SINGLE_OBJECT = 0,
}
