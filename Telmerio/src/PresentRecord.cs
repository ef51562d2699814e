/*
 * Fills one row of the present list from a server present record: badge, name with amount,
 * comment, registration time and kind icon. It wires the row's button to play the OK sound and
 * then run the action supplied by the owning screen.
 */
using System;
using Telmerio.Network.DataType;

public class PresentRecord : BaseBehaviour
{
    [UnityEngine.SerializeField]
    private UISprite newSprite;

    [UnityEngine.SerializeField]
    private UILabel itemLabel;

    [UnityEngine.SerializeField]
    private UILabel commentLabel;

    [UnityEngine.SerializeField]
    private UILabel timeLabel;

    [UnityEngine.SerializeField]
    private UITexture itemSprite;

    [UnityEngine.SerializeField]
    private UIButton getButton;

    public void SetData(Action onClickButton, present value)
    {
        // EventDelegate.Set replaces any existing handlers, so calling SetData again does not
        // stack click actions.
        EventDelegate.Set(getButton.onClick, () =>
        {
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK,1f , false);
            onClickButton();
        });

        // The "new" badge appears only when status is exactly "new".
        newSprite.enabled = value.status == "new";


        string tmpString = string.Empty;
        // A name with three or more ';'-separated parts shows only its first and third parts. For
        // example, "Gold;x;Pack" becomes "Gold Pack". Other names are shown whole.
        if ((value.present_name.Split(';')).Length >= 3)
        {
            tmpString = string.Format("{0} {1}", value.present_name.Split(';')[0], value.present_name.Split(';')[2]);
        }
        else
        {
            tmpString = value.present_name;
        }

        // value must parse as a long, or long.Parse throws. The amount gets group separators, so
        // "12345" shows as 12,345 under the default culture.
        itemLabel.text = string.Format("{0}  {1:#,0}", tmpString, long.Parse(value.value));
        commentLabel.text = value.comment;

        // The parsed time is passed as year, month, day, hour, minute and second to the localized
        // format.
        DateTime time = DateTime.Parse(value.regist_time);
        timeLabel.text = string.Format(Localization.Get("PRESENT_TIME_FORMAT"), time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);

        // The present kind doubles as the key for the item texture.
        string buttonSpriteName = value.present_kind;
        itemSprite.mainTexture = SingletonMonoBehaviour<TelmerioUtil>.Instance.LoadItemTexture(buttonSpriteName, -1);
    }
}
