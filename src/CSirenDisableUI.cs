/*
 * Shows the current and the total siren counts as overlapped number displays on the children "no"
 * and "limit".
 */
using UnityEngine;

public class CSirenDisableUI : MonoBehaviour
{
	private COverlappedNumberUI current_number;
	private	COverlappedNumberUI total_number;

	void  Awake()
	{
		current_number = transform.Find("no").gameObject.AddComponent<COverlappedNumberUI>();
		total_number = transform.Find("limit").gameObject.AddComponent<COverlappedNumberUI>();
	}
	
	public void refresh( int current, int total )
	{
		current_number.refresh(current.ToString());
		total_number.refresh(total.ToString());
	}
}
