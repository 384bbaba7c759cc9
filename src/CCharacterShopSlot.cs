/*
 * One carousel slot in the character shop. It holds its character, pulls a pooled 3D model for it
 * under the "offset" child, and scales the slot through CCoverFlowScale when highlighted.
 * set_character must run before link_character, which reads refcharacter.
 */
using UnityEngine;

public class CCharacterShopSlot : MonoBehaviour 
{
    public RefCharacter refcharacter { get; private set; }
	
    private CCoverFlowScale scale;
    private CCoverFlowColor color;

    private void Awake()
    {
	scale = GetComponent<CCoverFlowScale>();
	color = GetComponent<CCoverFlowColor>();
    }

    /// <summary>
    /// Takes the model from the resource manager by item index; if none comes back, an error is
    /// logged and the slot stays without a model.
    /// </summary>
    public void link_character()
    {
	GameObject obj = CSingletonMonobehaviour<CCharacterResourceManager>.Instance.pop(refcharacter.refitem.idx); 
	if (obj == null)
	{
	    Debug.LogErrorFormat("error. char {0}", refcharacter.refitem.idx);
	    return;
	}
	
	// Sirens and particles are turned off and the model is moved to the layer drawn over the UI,
	// so it shows as a still preview.
	CSimpleCarMovement.off_siren(obj);	
	CSimpleCarMovement.off_particles(obj);
	CGameUtility.change_layer(obj, CLayerDefines.layer_ui_over_3d);
	obj.transform.parent = transform.Find("offset").transform;
	// The item table's shop_scale sizes the model, and rotation and position are reset so the
	// model sits exactly on the offset.
	obj.transform.localScale = RefItem.find(refcharacter.refitem.idx).shop_scale;
	obj.transform.localRotation = Quaternion.identity;
	obj.transform.localPosition = Vector3.zero;

	CCharacterWheelManager wheel_manager = obj.GetComponent<CCharacterWheelManager>();
	// If the model has a wheel manager, the wheels are refreshed and given speed zero, so they
	// stay still.
	if (wheel_manager != null)
	{
	    wheel_manager.refresh();
	    wheel_manager.update_speed(0.0f);
	}
    }

    public void set_character(RefCharacter refcharacter)
    {
	this.refcharacter = refcharacter;
    }

    public void highlight(bool flag, SHOP_CHARACTER_STATE character_state)
    {
	// Only the scale reacts; the state argument is not used here.
	scale.change_scale(flag);
    }

    /// <summary>
    /// Maps state and highlight to a colour: owned characters get BASIC; locked or open ones get
    /// BASIC when highlighted and GRAY otherwise. additional_name stays empty.
    /// </summary>
    private void change_color(bool flag, SHOP_CHARACTER_STATE character_state)
    {
	CCoverFlowColor.COLOR_TYPE color_type = CCoverFlowColor.COLOR_TYPE.BASIC;
	string additional_name = string.Empty;
	switch(character_state)
	{
	    case SHOP_CHARACTER_STATE.HAVE:
		color_type = CCoverFlowColor.COLOR_TYPE.BASIC;
		break;
	    
	    case SHOP_CHARACTER_STATE.LOCK:
		if (flag) 
		    color_type = CCoverFlowColor.COLOR_TYPE.BASIC;
		else
		    color_type = CCoverFlowColor.COLOR_TYPE.GRAY;
		break;

	    case SHOP_CHARACTER_STATE.OPEN:
		if (flag)
		    color_type = CCoverFlowColor.COLOR_TYPE.BASIC;
		else
		    color_type = CCoverFlowColor.COLOR_TYPE.GRAY;
		break;
	}
	
	color.change_color(color_type, additional_name);
    }
}
