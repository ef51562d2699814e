/*
 * Starts NGUI alpha, position or scale tweens on a GameObject from explicit from and to values.
 * Each wrapper begins the tween, sets the endpoints, then Start sets delay and time scaling and
 * samples once. Sampling at 0 shows the from value at once, even during the delay. The scale
 * wrapper always follows time scale.
 */
using UnityEngine;

public static class NGUIHelper
{
	public static void TweenAlpha(GameObject _obj, float _from, float _to, float _delay, float _duration, bool _ignoreTimeScale = false)
	{
		TweenAlpha _t = UITweener.Begin<TweenAlpha>(_obj, _duration);
		_t.from = _from;
		_t.to = _to;
		Start(_t, _delay, _duration, _ignoreTimeScale);
	}

	public static void TweenPosition(GameObject _obj, Vector3 _from, Vector3 _to, float _delay, float _duration, bool _ignoreTimeScale = false)
	{
		TweenPosition _t = UITweener.Begin<TweenPosition>(_obj, _duration);
		_t.from = _from;
		_t.to = _to;
		Start(_t, _delay, _duration, _ignoreTimeScale);
	}

	public static void TweenScale(GameObject _obj, Vector3 _from, Vector3 _to, float _delay, float _duration)
	{
		TweenScale _t = UITweener.Begin<TweenScale>(_obj, _duration);
		_t.from = _from;
		_t.to = _to;
		Start(_t, _delay, _duration, false);
	}

	/// <summary>
	/// 時間 0 はすぐ to に、それ以外は from から始める
	/// </summary>
	private static void Start(UITweener _t, float _delay, float _duration, bool _ignoreTimeScale)
	{
		_t.delay = _delay;
		_t.ignoreTimeScale = _ignoreTimeScale;
		_t.Sample(_duration <= 0f ? 1f : 0f, _duration <= 0f);
	}
}
