using UnityEngine;

/// <summary>
/// Screen touches during a run: a touch casts a ray from the main camera; a traffic car it hits
/// (layer Enemy, with an ITouchReaction) is tapped, and a touch that hits none breaks the combo.
/// Touches count only between reset and stop.
/// </summary>
public class CTouchManager : MonoBehaviour
{
    #region const
    private readonly string LAYER_ENEMY = "Enemy";
    #endregion

    #region runtime
    private bool is_touchable = false;
    #endregion

    #region runtime
    private void Update()
    {
        if (this.is_touchable == false)
            return;

        if (Input.GetMouseButtonDown(0) == false)
            return;

        this.on_touch(Input.mousePosition);
    }

    private void on_touch(Vector3 screen_position)
    {
        CGameManager game_manager = CSingletonMonobehaviour<CGameManager>.Instance;

        Ray ray = Camera.main.ScreenPointToRay(screen_position);
        int layer_mask = 1 << LayerMask.NameToLayer(LAYER_ENEMY);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layer_mask))
        {
            GameObject target = hit.collider.gameObject;
            if (target.GetComponent<ITouchReaction>() != null)
            {
                game_manager.on_tap_enemy(target);
                game_manager.on_tap();
                return;
            }
        }

        game_manager.on_tap_empty();
    }
    #endregion

    #region public
    public void stop()
    {
        this.is_touchable = false;
    }

    public void reset()
    {
        this.is_touchable = true;
    }
    #endregion
}
