/*
 * Gives feedback on a signal mesh: a tint flash that reverts after 0.1 seconds, plus named child
 * effects that restart on each call, with the pushed effect also replaying a position tween.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class CControlEffector : MonoBehaviour {

    [SerializeField]
    MeshRenderer signal_renderer;

    [SerializeField]
    TweenPosition tween_position;

    public void change_signal(Color color)
    {
        // Stopping first cancels a pending revert, so each of several rapid calls gets a full 0.1
        // seconds of its new color.
        StopAllCoroutines();
        StartCoroutine(routine_change_color(color));
    }

    IEnumerator routine_change_color(Color color)
    {
        signal_renderer.material.SetColor("_TintColor", color);

        yield return new WaitForSeconds(0.1f);
        Color original_color = CGameUtility.HEX2COLOR("ECECEC");
        original_color.a = 0.2f;
        signal_renderer.material.SetColor("_TintColor", original_color);

    }

    public void visible_perfect()
    {
        // Turning the child off and then on re-enables it even if it is already active, so
        // anything it starts on enable runs again.
        signal_renderer.transform.Find("perfect").gameObject.SetActive(false);
        signal_renderer.transform.Find("perfect").gameObject.SetActive(true);
    }

    public void visible_normal()
    {
        signal_renderer.transform.Find("normal").gameObject.SetActive(false);
        signal_renderer.transform.Find("normal").gameObject.SetActive(true);
    }

    public void visible_pushed_effect()
    {
        signal_renderer.transform.Find("pushed").gameObject.SetActive(false);
        signal_renderer.transform.Find("pushed").gameObject.SetActive(true);
        tween_position.ResetToBeginning();
        tween_position.PlayForward();
    }
}
