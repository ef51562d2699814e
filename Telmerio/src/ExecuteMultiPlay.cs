/*
 * Behaviour whose UpdateMain override is empty, so it adds no work.
 */
using UnityEngine;

public class ExecuteMultiPlay : BaseBehaviour
{
	public override void UpdateMain ()
	{

	}
}
