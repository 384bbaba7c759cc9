/*
 * Swaps the sprite of the object's UISprite between two names; initialize must be called with the
 * on and off names before turn_on or turn_off, which read list index 0 and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CButtonColorChanger : MonoBehaviour
{
    private UISprite bg;
    private List<string> sprite_names;
    
    private void Awake()
    {
	bg = GetComponent<UISprite>();
    }

    public void initialize(string name_on, string name_off)
    {
	sprite_names = new List<string>();
	sprite_names.Add(name_on);
	sprite_names.Add(name_off);
    }

    public void turn_on()
    {
	bg.spriteName = sprite_names[0];
    }

    public void turn_off()
    {
	bg.spriteName = sprite_names[1];
    }
}
