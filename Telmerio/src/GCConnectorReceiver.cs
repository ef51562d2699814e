/*
 * Buffers messages delivered by the streaming client in static state shared across the app.
 * MessageReceived sorts each message by its first ';'-separated field, sending echo request and
 * reply messages to a keep-alive queue and everything else to a general queue. GetMessage returns
 * keep-alive messages first, and holds back general messages while the connection support object
 * is busy. The isReceived flag tells pollers something may be waiting.
 */
using System.Collections.Generic;

/// <summary>
/// Gクラスタクライアントから送信されてきたメッセージを受け取るレシーバークラスです。
/// </summary>
public static class GCConnectorReceiver
{
    /// <summary>
    /// Set on each arrival and cleared by GetMessage or ClearMessage; GetMessage sets it again
    /// while either queue is non-empty.
    /// </summary>
    private static bool isReceived = false;

    /// <summary>
    /// Gクラスタクライアントからのメッセージを保持するメッセージスレッド
    /// </summary>
    private static Queue<string> GCCallbackMessageQueue = new Queue<string>();

    /// <summary>
    /// ECHO関連のメッセージのみ受信する専用メッセージスレッド
    /// </summary>
    private static Queue<string> GCCallbackMessageQueue4KeepAlive = new Queue<string>();

    /// <summary>
    /// メッセージコールバック。
    /// 受信したメッセージをキューに追加する。
    /// </summary>
    /// <param name="msg">受信メッセージ</param>
    public static void MessageReceived(string msg)
    {
        isReceived = true;

        // Only the text before the first ';' is compared, so "GC Echo Reply;abc" goes to the
        // keep-alive queue.
        if (msg.Split(';')[0] == "GC Echo Request" || msg.Split(';')[0] == "GC Echo Reply")
        {
            GCCallbackMessageQueue4KeepAlive.Enqueue(msg);
        }
        else
        {
            GCCallbackMessageQueue.Enqueue(msg);
        }
    }

    /// <summary>
    /// キューの先頭からメッセージを取り出す。
    /// </summary>
    public static string GetMessage(bool clearMessage = true)
    {
        string msg = string.Empty;
        isReceived = false;

        // Keep-alive messages always take priority over general ones.
        if (GCCallbackMessageQueue4KeepAlive.Count != 0)
        {
            msg = GCCallbackMessageQueue4KeepAlive.Dequeue();
        }
        else if (GCCallbackMessageQueue.Count != 0)
        {
            if (SingletonMonoBehaviour<ConnectionSupportParent>.Instance.Busy)
            {
                // While busy, a placeholder made of ';' and the session id is returned and the
                // real message stays queued.
                msg = ";" + SingletonMonoBehaviour<UserDatas>.Instance.sessionId;
            }
            else
            {
                msg = GCCallbackMessageQueue.Dequeue();
            }
        }

        // メッセージキューに残っているかを確認する
        if (GCCallbackMessageQueue4KeepAlive.Count == 0 && GCCallbackMessageQueue.Count == 0)
        {
            //メッセージは何もない
        }
        else
        {//残っている場合は受信状態にしておく
            // Remaining messages, including one held back while busy, keep the flag set so pollers
            // call again.
            isReceived = true;
        }

        // Empty string when both queues were empty.
        return msg;
    }

    public static void ClearMessage()
    {
        isReceived = false;
    }

    public static bool IsMessageReceived()
    {
        return isReceived;
    }
}
