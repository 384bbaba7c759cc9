/*
 * Shows a number on the UILabel of the same object, as plain digits or with comma grouping
 * depending on the flag set through apply_comma before refresh_no is called.
 */
using UnityEngine;

public class CBestRecordUI : MonoBehaviour
{
    private bool comma_flag = false;
    private UILabel label_no;
    private int prev_no = 0;
	
    private void Awake()
    {
	label_no = GetComponent<UILabel>();
    }

    public void apply_comma(bool flag)
    {
	comma_flag = flag;
    }

    public void refresh_no(int no, bool is_new)
    {
	if (comma_flag)
	{
	    label_no.text = CGameUtility.convert_to_comma(no);
	}
	else
	{
	    label_no.text = no.ToString();
	}
    }
}
