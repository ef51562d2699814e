/*
 * Drives a loading panel made of a spinning gear, a status label, a progress bar and a
 * current/total download counter drawn with sprite digits. Start sets up both counters showing 0
 * and hides them along with the slash, and Update only turns the gear. The loader reports progress
 * through the three public methods.
 */
using UnityEngine;

public class DownLoadIndicator : MonoBehaviour
{
    [SerializeField] private GameObject GearObject;
    [SerializeField] private TextMesh LoadingText;
    [SerializeField] private GameObject IndicatorBar;
    [SerializeField] private float IndicatorScale;
    [SerializeField] private SpritePlateController DownLoadNumSpriteControl;
    [SerializeField] private SpritePlateController AllDownLoadNumSpriteControl;
    [SerializeField] private GameObject SlashObject;

    private string[] LoadingTextData = new string[] {
        "Connecting...",
        "DownLoading...",
        "Complete!!",
    };

    public enum LoadingTextType
    {
        Connecting,
        DownLoading,
        Complete,
    }

    void Start()
    {
        string path = "Textures/Number/mission_02_ui_06_5_00";
        string slashPath = "Textures/Number/Sign/mission_02_ui_06_5_d";
        float base_width = 0.350f;
        float base_height = 0.5f;
        int default_digit = 3;

        // The current count is anchored right and the total left. Both use the same digit sprites,
        // sign sprite, 3 default digits and sizes.
        DownLoadNumSpriteControl.Initialize(SPRITEPLATE_ANCHOR.RIGHT, path, base_width, default_digit, slashPath, 0, base_height);
        AllDownLoadNumSpriteControl.Initialize(SPRITEPLATE_ANCHOR.LEFT, path, base_width, default_digit, slashPath, 0, base_height);

        DownLoadNumSpriteControl.SpriteSetFromString("0");
        AllDownLoadNumSpriteControl.SpriteSetFromString("0");

        DownLoadNumSpriteControl.gameObject.SetActive(false);
        AllDownLoadNumSpriteControl.gameObject.SetActive(false);
        SlashObject.SetActive(false);

        LoadingText.text = Localization.Get("TITLE_LOADING_LABELTEXT");
    }

    void Update()
    {
        GearObject.transform.localEulerAngles += new Vector3(0.0f, 0.0f, 0.5f);
    }

    public void UpdateDownLoadNum(int nowDownLoadedNum, int allDownLoadNum)
    {
        // The counters and slash appear once a positive total arrives, and nothing here hides them
        // again. A total of 0 still updates the digits while they stay hidden.
        if (0 < allDownLoadNum)
        {
            DownLoadNumSpriteControl.gameObject.SetActive(true);
            AllDownLoadNumSpriteControl.gameObject.SetActive(true);
            SlashObject.SetActive(true);
        }

        DownLoadNumSpriteControl.SpriteSetFromString(nowDownLoadedNum.ToString());
        AllDownLoadNumSpriteControl.SpriteSetFromString(allDownLoadNum.ToString());
    }

    public void UpdateLoadingText(LoadingTextType type)
    {
        // The enum value indexes LoadingTextData, so its members must stay in the same order as
        // the three strings.
        LoadingText.text = LoadingTextData[(int)type];
    }

    public void SettingBarScaleRate(float _rate)
    {
        // NaN, as a float 0f/0f gives, leaves the bar as it was. Otherwise, for example,
        // IndicatorScale 2 and rate 0.5 give an x scale of 1.
        if (float.IsNaN(_rate))
        {
            return;
        }
        IndicatorBar.transform.localScale = new Vector3(IndicatorScale * _rate, 1.0f, 1.0f);
    }
}
