/*
 * An NGUI widget that brings the scale and colour components with it.
 */
using UnityEngine;

[RequireComponent(typeof(CCoverFlowScale))]
[RequireComponent(typeof(CCoverFlowColor))]
public class CCoverFlowSlot : UIWidget {
}
