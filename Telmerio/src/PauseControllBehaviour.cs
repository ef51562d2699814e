/*
 * Mirrors the global static Pause flag onto registered Behaviours by toggling their enabled state.
 * Each instance remembers the state it last applied and writes only when Pause changes, so a
 * target enabled or disabled elsewhere is left alone until the next change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pause の間、付けたオブジェクトの Animator と登録した Behaviour を止める
/// </summary>
public class PauseControllBehaviour : MonoBehaviour
{
	public static bool Pause = false;

	private List<Behaviour> PauseTargets = new List<Behaviour>();
	private bool NowPause = false;

	/// <summary>
	/// ポーズ対象にする(既に付いていればそれを返す)
	/// </summary>
	public static PauseControllBehaviour addPauseControllBehaviour(GameObject _obj)
	{
		PauseControllBehaviour _p = _obj.GetComponent<PauseControllBehaviour>();
		if (_p == null)
		{
			_p = _obj.AddComponent<PauseControllBehaviour>();
			// The Animator is registered only when the component is first added. Calling again on
			// the same object returns the existing component unchanged.
			Animator _anim = _obj.GetComponent<Animator>();
			if (_anim != null)
			{
				_p.addPauseTargetBehaviour(_anim);
			}
		}
		return _p;
	}

	public void addPauseTargetBehaviour(Behaviour _target)
	{
		if (!PauseTargets.Contains(_target))
		{
			PauseTargets.Add(_target);
		}
	}

	protected void Update()
	{
		if (NowPause == Pause)
		{
			return;
		}
		NowPause = Pause;
		foreach (Behaviour _b in PauseTargets)
		{
			// Destroyed targets compare equal to null and are skipped, but stay in the list.
			if (_b != null)
			{
				_b.enabled = !Pause;
			}
		}
	}
}
