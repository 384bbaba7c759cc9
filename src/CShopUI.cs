/*
 * Empty component with no behavior of its own.
 */
using UnityEngine;

public class CShopUI : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
