// Stand-in for NGUI's UIEventTrigger: runs its onPress list when the object is pressed down (the
// OnPress(true) message NGUI's UICamera sends).
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            EventDelegate.Execute(onPress);
        }
    }
}
