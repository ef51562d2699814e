/*
 * Shows a unit's experience gain in a popup and animates the bar from the level and experience
 * before the gain to those after it. InitData stores the expInfo that every other method reads and
 * draws the starting state, so it must run before StartAnimation. The coroutine moves the bar a
 * frame at a time, raises the level each time a cap is reached, and sets isFinishAnimation on most
 * exits. In GetLevelMaxExp and UpdateBar, the cap of a level is the total experience at which that
 * level begins, taken from level_cap_exp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class ExpPopupController : MonoBehaviour
{
    [SerializeField]
    UILabel _telmerioName;
    [SerializeField]
    UISprite _telmerioSprite;
    [SerializeField]
    UILabel _exp;
    [SerializeField]
    UIScrollBar _expBar;
    [SerializeField]
    DisplayValue _level;
    [SerializeField]
    DisplayValue _expChild;
    [SerializeField]
    DisplayValue _expMothor;

    [SerializeField]
    GameObject _LevelUpTextSprite;

    public bool isFinishAnimation = false;

    expInfo _exp_info;

    public void InitData(string telmerioName, expInfo exp_info)
    {
        _exp_info = exp_info;

        // The name is split on ';' and fields 0 and 2 are joined with a space, so "A;B;C" shows "A
        // C". A name with fewer than three fields throws IndexOutOfRangeException.
        _telmerioName.text = string.Format( "{0} {1}", telmerioName.Split( ';' )[ 0 ], telmerioName.Split( ';' )[ 2 ] );
        // The label shows only the amount gained, after_exp minus before_exp.
        _exp.text = (_exp_info.after_exp - _exp_info.before_exp).ToString();

        // UpdateBar at the end of this method overwrites the bar size set here.
        _expBar.barSize = (float)(_exp_info.before_exp - _exp_info.before_level) / (float)(GetLevelMaxExp(_exp_info.before_level + 1) - _exp_info.before_level);

        _level.SetValue(_exp_info.before_level, string.Empty);
        // UpdateBar below also resets this counter, to before_exp without the clamp.
        _expChild.SetValue(Math.Min(_exp_info.before_exp, GetLevelMaxExp(_exp_info.before_level + 1)), string.Empty);
        _expMothor.SetValue(GetLevelMaxExp(_exp_info.before_level + 1), string.Empty);

		UpdateBar(_exp_info.before_level, _exp_info.before_exp);
    }

    /// <summary>
    /// Returns the exp of the first entry whose level equals serchLv. If no entry matches, it
    /// returns the largest exp in the list, or 1 when the list is empty. With caps {1:0, 2:100,
    /// 3:250}, level 3 gives 250 and level 5 also gives 250.
    /// </summary>
    int GetLevelMaxExp(int serchLv)
    {
        int maxExp = 1;
        foreach (levelCapExp cap in _exp_info.level_cap_exp)
        {
            if (serchLv == cap.level)
            {
                return cap.exp;
            }

            maxExp = Mathf.Max(maxExp, cap.exp);
        }

        return maxExp;
    }

    public void StartAnimation()
    {
        StartCoroutine(ScrollAnimation());
    }

    IEnumerator ScrollAnimation()
    {
        yield return (new WaitForFixedUpdate());
        float _barSize = _expBar.barSize;
        int _nowLevel = _exp_info.before_level;
        int _endLevel = _exp_info.after_level;
        int _barExp = 0;
        int _nowExp = _exp_info.before_exp;
        int _endExp = _exp_info.after_exp;
        int _nowLevelMinLimitExp = GetLevelMaxExp(_nowLevel);
        int _nowLevelMaxLimitExp = GetLevelMaxExp(_nowLevel + 1);
        float _beginTime = Time.time;
        float _duration = 1.0f;

        // Already at or past the next cap: nothing animates, the animation counts as finished and
        // the tutorial step still runs.
        bool _alreadyCapped = _nowExp >= _nowLevelMaxLimitExp;
        if (_alreadyCapped)
        {
            isFinishAnimation = true;
        }

        

        while(!_alreadyCapped)
        {
            float _time = (Time.time - _beginTime) / _duration;
            // UpdateBar rewrites barSize every frame, so this reads back the position drawn last
            // frame, plus a tiny step, capped at 1.
            _barSize = Mathf.Min(_expBar.barSize + 0.00001f, 1.0f);
            var work = _nowLevelMaxLimitExp - _nowLevelMinLimitExp;
            _barExp = (int)((work) * _barSize);
            // Caps the value at after_exp in the final level and at the next cap in earlier
            // levels. With caps 0/100/250, a gain from 40 to 160 stops at 100 in level 1 and at
            // 160 in level 2.
            _nowExp = Mathf.Min(_barExp + _nowLevelMinLimitExp, _nowLevel == _endLevel ? _endExp : _nowLevelMaxLimitExp);
            // Eases toward after_exp over _duration seconds. _beginTime restarts at each level-up,
            // so each level gets its own second: at t = 0.5 from 40 toward 160 this gives 100,
            // which crosses the level-2 cap.
            float _currentExp = Mathf.Lerp((float)_nowExp, (float)_exp_info.after_exp, Mathf.Min(_time, 1.0f) );

            UpdateBar(_nowLevel , _currentExp);

            if (_currentExp >= _nowLevelMaxLimitExp)
            {
                _nowLevel++;
                _level.SetValue(_nowLevel, string.Empty);
                _nowLevelMinLimitExp = GetLevelMaxExp(_nowLevel);
                _nowLevelMaxLimitExp = GetLevelMaxExp(_nowLevel + 1);
                _expMothor.SetValue(GetLevelMaxExp(_nowLevel + 1), string.Empty);

                // This is true when the new level has no entry and GetLevelMaxExp falls back to
                // the largest cap. It also holds when one frame's value spans two caps. The loop
                // then ends without setting isFinishAnimation.
                if (_currentExp >= _nowLevelMaxLimitExp)
                {
                    break;
                }

                // Restarts the timing and empties the bar for the new level, then plays the
                // level-up sprite and sound.
                _beginTime = Time.time;
                _barSize = 0;
                _expBar.barSize = _barSize;
                _LevelUpTextSprite.SetActive(true);
                _LevelUpTextSprite.GetComponent<Animator>().SetTrigger("Open");
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE38_TelmerioLevelUp, 2.0f, false);
            }


            // Lerp already clamps time to 1, so the final value has been drawn by the frame that
            // ends the loop.
            if (_time > 1.0f)
            {
                isFinishAnimation = true;
                break;
            }

            yield return null;
        }

        // for debug
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "EndAnimation" );

        // TUTORIAL
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_RESULT_EXP) == 0)
        {
            // Runs after every exit from the loop, including the already-capped case, but only
            // while the result-exp tutorial flag is 0.
            SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(
                TutorialTools.TUTORIAL_KEY_RESULT_EXP
                , () => { }
            );

            // PartyTrack event.
            SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0100, true);
        }
    }

    /// <summary>
    /// Sets the counter to exp truncated to int, and the bar to exp's fraction of the range from
    /// this level's cap to the next. With caps 100 and 250 and exp 175, the bar is 75 / 150 = 0.5.
    /// At or past the next cap the bar is full.
    /// </summary>
    void UpdateBar( int level, float exp )
    {
        _expChild.SetValue( (int)exp, string.Empty );

        int lvMaxExp = GetLevelMaxExp( level );
        int nextLvMaxExp = GetLevelMaxExp( level + 1 );
        float maxRange = nextLvMaxExp - lvMaxExp;
        float size = ( exp < nextLvMaxExp ) ? ( exp - lvMaxExp ) / maxRange : 1.0f;
        _expBar.barSize = size;
    }

    /// <summary>
    /// Logs the level and experience change and the exp range from the start level's cap to the cap
    /// after the final level.
    /// </summary>
    void DebugConsole()
    {
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO, string.Format( "Lv{0}->{1} / Exp{2}->{3} / ExpRange({4}->{5})"
            , _exp_info.before_level
            , _exp_info.after_level
            , _exp_info.before_exp
            , _exp_info.after_exp
            , GetLevelMaxExp( _exp_info.before_level )
            , GetLevelMaxExp( _exp_info.after_level + 1 )
        ));
    }
}
