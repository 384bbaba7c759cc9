/*
 * Lights up the letters of the bonus word as the game reports bonus progress through
 * CGameEventNotifier.update_bonus_object. The children named b, o, n, u and s are stored in that
 * order, so index 0 is the "b" object. A total count of zero or less hides every letter.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBonusObjectUI : MonoBehaviour
{
    private List<GameObject> array_objects;

    private void Awake()
    {
	array_objects = new List<GameObject>();
	array_objects.Add(transform.Find("b").gameObject);
	array_objects.Add(transform.Find("o").gameObject);
	array_objects.Add(transform.Find("n").gameObject);
	array_objects.Add(transform.Find("u").gameObject);
	array_objects.Add(transform.Find("s").gameObject);

	CGameEventNotifier.update_bonus_object += show;
    }

    private void hide_all()
    {
	for(int i=0; i<array_objects.Count; i++)
	{
	    array_objects[i].SetActive(false);
	}
    }

    private void show(int index, int total_count)
    {
	if (total_count <= 0)
	{
	    hide_all();
	    return;
	}

	// An index past the last letter, such as 5 with five letters, is ignored instead of throwing.
	if (index > array_objects.Count-1)
	    return;
	
	array_objects[index].SetActive(true);
    }
}
