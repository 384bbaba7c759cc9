/*
 * Makes the camera trail a target along the z axis while its x stays fixed, easing y toward a
 * chosen height and rotation toward a chosen orientation. Update ramps the follow speed toward the
 * level picked by change_follow_speed, and FixedUpdate moves the camera at that speed, reading the
 * target's Rigidbody position when it has one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CCameraFollow : MonoBehaviour
{
    #region enum
    public enum FOLLOW_SPEED
    {
        IMMEDIATELY,
        FAST,
        SLOW
    }
    #endregion

    #region editor
    [SerializeField] private Transform target;
    #endregion

    #region runtime
    private Rigidbody body;
    private float follow_speed_from;
    private float follow_speed_to;
    private float follow_speed;

    private float target_y;
    private Quaternion to_rotation;
    #endregion

    #region runtime
    private void Awake()
    {
        this.body = this.target.GetComponent<Rigidbody>();
        this.target_y = this.transform.position.y;
    }

    private void FixedUpdate()
    {
        Vector3 pos;
        if (this.body != null)
            pos = this.body.position;
        else
            pos = this.target.position;

        pos.x = this.transform.position.x;
        pos.y = this.transform.position.y;
        // Lerp clamps its factor to 1: with a 0.02 step, 99999 or 50 reaches the target in one
        // step, while 40 × 0.02 = 0.8 covers 80% of the gap.
        this.transform.position = Vector3.Lerp(this.transform.position, pos, Time.deltaTime * this.follow_speed);

        pos = this.transform.position;
        pos.y = Mathf.Lerp(this.transform.position.y, this.target_y, Time.deltaTime);
        this.transform.position = pos;

        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, this.to_rotation, Time.deltaTime);
    }
    #endregion

    #region public
    public void change_follow_speed(FOLLOW_SPEED speed)
    {
        switch (speed)
        {
            case FOLLOW_SPEED.IMMEDIATELY: this.follow_speed_to = 99999; break;
            case FOLLOW_SPEED.FAST: this.follow_speed_to = 50; break;
            // SLOW also sets the current speed at once, so slowing down is immediate, while the
            // other choices ramp up through Update.
            case FOLLOW_SPEED.SLOW: this.follow_speed_to = this.follow_speed = 40; break;
        }
    }
    #endregion

    #region runtime
    void Update()
    {
        this.follow_speed = Mathf.Lerp(this.follow_speed, this.follow_speed_to, Time.deltaTime);
    }

    private IEnumerator routine_change_speed(float from, float to)
    {
        float duration = 1;
        float time = 0;

        while (time < duration)
        {
            time += Time.deltaTime;
            follow_speed = Mathf.Lerp( from, to, time / duration);
            yield return null;
        }
    }

    public void change_height(float y)
    {
        this.target_y = y;
    }

    public void change_rotation(Quaternion rotation)
    {
        this.to_rotation = rotation;
    }
    #endregion
}
