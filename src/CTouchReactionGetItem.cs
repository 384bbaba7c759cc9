/*
 * Touch reaction whose on_touch does nothing, for objects that need an ITouchReaction but no
 * response.
 */
using UnityEngine;

public class CTouchReactionGetItem : MonoBehaviour, ITouchReaction
{
    void ITouchReaction.on_touch(float power)
    {

    }
}
