/*
 * Runs a queue of steps, one front step at a time. Each step is an optional delegate plus a limit
 * counted in frames or seconds. The caller invokes Exec once per frame. Exec runs the front step,
 * removes it once it is done and moves straight on to the next in the same call, stopping at the
 * first step that needs more time. A single time counter is shared by all steps and reset on every
 * advance. IsBusy and Exec's return value both report whether any steps remain.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーケンシャルアクション情報
/// </summary>
public class SeqActionInfo
{
    public enum Type
    {
        /// <summary>
        /// For this type, repeat counts Exec calls. For the next, repeat is seconds measured with
        /// Time.deltaTime.
        /// </summary>
        RepeatInFrames,     // 固定時間のフレーム数
        RepeatInSeconds,    // 固定時間の秒数
    }

    /// <summary>
    /// Returning true keeps the step current even after its limit is reached. Returning false lets
    /// the limit decide.
    /// </summary>
    public delegate bool ActionFunc();

    public ActionFunc action;
    public Type type;
    /// <summary>
    /// A step advances only once time ≥ repeat and its action returned false or was null.
    /// </summary>
    public float repeat;

    public SeqActionInfo()
    {

    }

    /// <summary>
    /// With the defaults this is a one-call step: RepeatInFrames with a limit of 0.
    /// </summary>
    public SeqActionInfo(ActionFunc action_, Type type_ = Type.RepeatInFrames, float repeat_ = 0)
    {
        action = action_;
        type = type_;
        repeat = repeat_;
    }
}

/// <summary>
/// シーケンシャルアクションクラス
/// DelayCalllはすると遅延してしまってシーケンスがうまく実行されないので入れませんでした
/// </summary>
public class SequentialAction
{
    private LinkedList<SeqActionInfo> actions;
    /// <summary>
    /// Progress of the front step only. Next resets it.
    /// </summary>
    private float time; // 経過時間

    public SequentialAction()
    {
        actions = new LinkedList<SeqActionInfo>();
        time = 0;
    }

    /// <summary>
    /// 処理が完了しているかどうかを取得します。
    /// </summary>
    public bool IsBusy
    {
        get
        {
            return actions.Count > 0;
        }
    }

    public void Clear()
    {
        actions.Clear();
        time = 0;
    }

    /// <summary>
    /// 実行する関数を登録
    /// </summary>
    public void Simple(SeqActionInfo.ActionFunc action)
    {
        // A limit of 0 means the step ends on its first call, provided the action returns false.
        actions.AddLast(new SeqActionInfo(action, SeqActionInfo.Type.RepeatInFrames, 0));
    }

    /// <summary>
    /// 指定したフレーム数繰り返す
    /// </summary>
    public void RepeatInFrames(SeqActionInfo.ActionFunc action, int time)
    {
        actions.AddLast(new SeqActionInfo(action, SeqActionInfo.Type.RepeatInFrames, time));
    }

    /// <summary>
    /// 指定した秒数繰り返す
    /// </summary>
    public void RepeatInSeconds(SeqActionInfo.ActionFunc action, float time)
    {
        actions.AddLast(new SeqActionInfo(action, SeqActionInfo.Type.RepeatInSeconds, time));
    }

    /// <summary>
    /// 指定したフレーム数待つ
    /// </summary>
    public void WaitInFrames(float time)
    {
        // With a null action, the step is a pure wait.
        actions.AddLast(new SeqActionInfo(null, SeqActionInfo.Type.RepeatInFrames, time));
    }

    /// <summary>
    /// 指定した秒数待つ
    /// </summary>
    public void WaitInSeconds(float time)
    {
        actions.AddLast(new SeqActionInfo(null, SeqActionInfo.Type.RepeatInSeconds, time));
    }

    /// <summary>
    /// 実行する
    /// </summary>
    public bool Exec()
    {
        // Time.deltaTime is added at most once per Exec call. After one seconds step ends, the
        // next starts at 0 and waits for a later call, so waits of 0.3 and 0.2 s take at least two
        // frames. Any overshoot is dropped.
        bool deltaTime = true;
        while (actions.Count > 0)
        {
            bool busy = false;
            if (actions.First.Value.action != null)
            {
                // The action runs before the limit is checked, so it runs on every call, including
                // the call in which its step ends.
                busy = actions.First.Value.action();
            }
            if (actions.First.Value.type == SeqActionInfo.Type.RepeatInFrames)
            {
                // Each call counts as one frame. A Simple step ends on its first call, while
                // RepeatInFrames with 3 ends on the third.
                time += 1;
                if (!busy && time >= actions.First.Value.repeat)
                {
                    // Advancing continues the loop, so several instant steps can complete in one
                    // frame.
                    Next();
                }
                else
                {
                    break;
                }
            }
            else if (actions.First.Value.type == SeqActionInfo.Type.RepeatInSeconds)
            {
                if (deltaTime == true)
                {
                    // At 60 fps (about 0.0167 s per frame), a 0.8 s step runs for about 48 calls.
                    time += Time.deltaTime; // 自力で計算する必要がある
                    deltaTime = false;
                }
                if (!busy && time >= actions.First.Value.repeat)
                {
                    Next();
                }
                else
                {
                    break;
                }
            }
            else
            {
                if (!busy)
                {
                    Next();
                }
                else
                {
                    break;
                }
            }
        }

        // Same result as IsBusy after this call's progress.
        return actions.Count > 0;
    }

    /// <summary>
    /// 次のアクションへ
    /// </summary>
    private void Next()
    {
        // Guards against advancing an empty queue.
        if (actions.Count == 0)
        {
            return;
        }

        actions.RemoveFirst();
        // Resetting time gives the next step a fresh count.
        time = 0;
    }

}
