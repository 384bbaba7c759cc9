using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spins a car model's wheels: every child whose name contains "wheel" (any case) turns about its
/// own x axis as a wheel rolling at the given speed would.
/// </summary>
public class CCharacterWheelManager : MonoBehaviour
{
    #region const
    private const float WHEEL_RADIUS = 0.35f;
    #endregion

    #region runtime
    private List<Transform> wheels = new List<Transform>();
    private float speed = 0f;
    #endregion

    #region public
    /// <summary>
    /// Looks the wheels up again, inactive ones included, since the model may have changed.
    /// </summary>
    public void refresh()
    {
        this.wheels.Clear();

        Transform[] children = this.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children)
        {
            if (child == this.transform)
                continue;

            if (child.name.ToLower().Contains("wheel"))
                this.wheels.Add(child);
        }
    }

    /// <summary>
    /// Speed in units per second; 0 stops the wheels.
    /// </summary>
    public void update_speed(float speed)
    {
        this.speed = speed;
    }
    #endregion

    #region runtime
    private void Update()
    {
        if (this.speed == 0f)
            return;

        // A wheel rolling without slipping turns speed / radius radians per second.
        float angle = this.speed / WHEEL_RADIUS * Mathf.Rad2Deg * Time.deltaTime;
        for (int i = 0; i < this.wheels.Count; ++i)
        {
            this.wheels[i].Rotate(Vector3.right, angle);
        }
    }
    #endregion
}
