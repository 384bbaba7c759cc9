/*
 * Swaps the player's visible character model under this transform. The old model is pushed back to
 * CCharacterResourceManager under its RefItem idx, and the new one is popped by idx. It is then
 * parented, scaled by ingame_scale, placed 2 units back on local z, moved to the player layer and
 * started on Run when it has an Animator. current_refchar and current_character are replaced
 * together, so the next change returns the model under the right idx.
 */
using UnityEngine;

public class CPlayerCharacterChanger : MonoBehaviour
{
    RefCharacter current_refchar;
    GameObject current_character;

    private void Awake()
    {
        this.current_character = null;
        this.current_refchar = null;
    }

    public void change(RefCharacter refchar)
    {
        if (current_character != null)
        {
            CSingletonMonobehaviour<CCharacterResourceManager>.Instance.push(this.current_refchar.refitem.idx, this.current_character);
        }

        var character_instance = CSingletonMonobehaviour<CCharacterResourceManager>.Instance.pop(refchar.refitem.idx);
        character_instance.transform.parent = this.transform;
        character_instance.transform.localScale = refchar.refitem.ingame_scale;
        character_instance.transform.localPosition = new Vector3(0, 0f, -2f);
        character_instance.transform.localRotation = Quaternion.identity;

        CGameUtility.change_layer(character_instance, CLayerDefines.layer_player);

        var animator = character_instance.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play("Run");
        }

        current_refchar = refchar;
        current_character = character_instance;
    }
}
