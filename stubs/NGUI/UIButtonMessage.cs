// Stand-in for NGUI's UIButtonMessage: on a click (the OnClick message NGUI's UICamera sends) it
// sends the message functionName to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        target.SendMessage(functionName);
    }
}
