/*
 * Shows the current quality setting on a child label, and steps that setting forward once on each
 * press.
 */
using UnityEngine;

public class CQualityButton : MonoBehaviour
{
    private UILabel label_text = null;

    private void Awake()
    {
        label_text = transform.Find("txt").GetComponent<UILabel>();
        CUIManager.add_button_event(gameObject, new EventDelegate(on_touch));
    }

    public void refresh()
    {
        label_text.text = CSingleton<CQualityManager>.Instance.quality.ToString();
    }

    private void on_touch()
    {
        // refresh follows the change, so the label shows the new value.
        CSingleton<CQualityManager>.Instance.change_onestep();
        refresh();
    }
}
