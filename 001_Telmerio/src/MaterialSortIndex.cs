// Game code: sort key put on material list items.
using UnityEngine;

public class MaterialSortIndex : MonoBehaviour
{
	public int id;
}
