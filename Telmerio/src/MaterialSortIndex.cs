/*
 * Attaches an integer id to a GameObject as a component.
 */
using UnityEngine;

public class MaterialSortIndex : MonoBehaviour
{
	public int id;
}
