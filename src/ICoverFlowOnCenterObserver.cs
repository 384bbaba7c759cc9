using UnityEngine;

/// <summary>
/// Told by CCoverFlow when another entry comes to the centre; prev_centered_object is null the
/// first time.
/// </summary>
public interface ICoverFlowOnCenterObserver
{
    void on_centered(GameObject centered_object, GameObject prev_centered_object);
}
