/*
 * Keeps this object's local position beside an NGUI label, tracking the label's width and pivot
 * each frame, in play mode and in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CFollowingToLabel : MonoBehaviour
{
	[SerializeField]
	private UILabel owner_label;
	[SerializeField]
	private Vector2 offset;
	[SerializeField]
	private bool is_head;

	private Transform tr;

	void Awake()
	{
		tr = gameObject.transform;
	}

	void Update()
	{
		if( owner_label == null )
		{
			return;
		}

		float ratio = 0;
		// Ratio picks the label edge: with a left pivot and is_head false, width 200 gives x = 200
		// + offset.x, the right end; is_head keeps x at offset.x.
		switch( owner_label.pivot )
		{
		case UIWidget.Pivot.Center:
			if( is_head == false )
			{
				ratio = 0.5f;
			}
			else
			{
				ratio = -0.5f;
			}
			break;
		case UIWidget.Pivot.TopRight:
		case UIWidget.Pivot.Right:
		case UIWidget.Pivot.BottomRight:
			if( is_head )
			{
				ratio = -1f;
			}
			else
			{
				ratio = 0;
			}
			break;
		default:
			if( is_head == false )
			{
				ratio = 1f;
			}
			break;
		}

		var pos = tr.localPosition;
		pos.x = owner_label.width * ratio + offset.x;
		pos.y = offset.y;
		tr.localPosition = pos;
	}
}
