using UnityEngine;

/// <summary>
/// Eases this transform's local position toward a target, for the camera rig: change_target moves
/// it by a local offset from where it started, reset brings it back there.
/// </summary>
public class CSmoothMover : MonoBehaviour
{
    #region const
    private const float SMOOTH_SPEED = 5f;
    #endregion

    #region runtime
    private Vector3 begin_position;
    private Vector3 target_position;
    #endregion

    #region runtime
    private void Awake()
    {
        this.begin_position = this.transform.localPosition;
        this.target_position = this.begin_position;
    }

    private void Update()
    {
        // Covers SMOOTH_SPEED × deltaTime of the remaining gap each frame.
        this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, this.target_position, Time.deltaTime * SMOOTH_SPEED);
    }
    #endregion

    #region public
    public void change_target(Vector3 offset)
    {
        this.target_position = this.begin_position + offset;
    }

    public void reset()
    {
        this.target_position = this.begin_position;
    }
    #endregion
}
