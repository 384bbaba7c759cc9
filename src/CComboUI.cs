/*
 * Shows the combo count by subscribing in Awake to CGameEventNotifier.update_combo_count and
 * writing each count to its label.
 */
using UnityEngine;

public class CComboUI : MonoBehaviour
{
    private UILabel label_combo;

    private void Awake()
    {
	label_combo = transform.Find("Label").GetComponent<UILabel>();
	CGameEventNotifier.update_combo_count += update_combo_count;
    }

    private void update_combo_count(int step, int count)
    {
	bool flag = (step>=1) ? true : false;
	label_combo.text = count.ToString();
    }
}
