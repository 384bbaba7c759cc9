/*
 * Scrolls an NGUI scroll view so that a chosen grid slot sits in view. Positions are measured from
 * the ones read at Awake.
 */
using UnityEngine;

public class CScrollViewController : MonoBehaviour
{
	private UIScrollView scroll_view;
	private float initial_scroll_x;
	private UIGrid grid;
	float initial_grid_x;

	void Awake()
	{
		scroll_view = GetComponent<UIScrollView>();
		initial_scroll_x = scroll_view.transform.localPosition.x;
		grid = scroll_view.transform.Find("UIGrid").GetComponent<UIGrid>();
		initial_grid_x = grid.transform.localPosition.x;
    }

	public void set_scroll_focus( int slot_num )
	{
		scroll_view.ResetPosition();
		// The panel moves left by one cell width per slot while its clip offset moves right by the
		// same amount. With cellWidth 100 and slot 3, the view moves by -300 and the clip by +300,
		// so the clipped area follows the grid.
		var pos = slot_num * -grid.cellWidth + initial_scroll_x;
        scroll_view.transform.localPosition = new Vector3( pos, 0, 0);

        pos = slot_num * grid.cellWidth + initial_grid_x;
        scroll_view.GetComponent<UIPanel>().clipOffset = new Vector2(pos,0);
	}
}
