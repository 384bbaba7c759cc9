/*
 * Empty component with no behavior of its own.
 */
using UnityEngine;

public class CSorryUI : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
