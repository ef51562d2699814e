/*
 * Shows a pairing code as eight digit sprites and refreshes it periodically while a gear spins.
 * Start caches the eight digit renderers, loads the digit sprite sheet, registers the message
 * callback and fetches a first code. Update turns the gear and re-fetches the code on a frame
 * counter.
 */
using UnityEngine;
using GCSDKUnity;

public class DisplayPairingCode : MonoBehaviour
{
    [SerializeField] private GameObject GearObject;
    [SerializeField] private TextMesh TextObject;
    [SerializeField] private GameObject PairingCodeObject;

    /// <summary>
    /// Index order matters: slots 0-3 are the upper row and 4-7 the lower, matching characters 0-7
    /// of the pairing code.
    /// </summary>
    private SpriteRenderer[] DigitRenderer = new SpriteRenderer[8];
    private Sprite[] DigitSprite;
    private int updateCount = 0;

    void Start()
    {
        DigitRenderer[0] = PairingCodeObject.transform.FindChild("Upper/Digit_00").GetComponent<SpriteRenderer>();
        DigitRenderer[1] = PairingCodeObject.transform.FindChild("Upper/Digit_01").GetComponent<SpriteRenderer>();
        DigitRenderer[2] = PairingCodeObject.transform.FindChild("Upper/Digit_02").GetComponent<SpriteRenderer>();
        DigitRenderer[3] = PairingCodeObject.transform.FindChild("Upper/Digit_03").GetComponent<SpriteRenderer>();
        DigitRenderer[4] = PairingCodeObject.transform.FindChild("Lower/Digit_00").GetComponent<SpriteRenderer>();
        DigitRenderer[5] = PairingCodeObject.transform.FindChild("Lower/Digit_01").GetComponent<SpriteRenderer>();
        DigitRenderer[6] = PairingCodeObject.transform.FindChild("Lower/Digit_02").GetComponent<SpriteRenderer>();
        DigitRenderer[7] = PairingCodeObject.transform.FindChild("Lower/Digit_03").GetComponent<SpriteRenderer>();

        DigitSprite = Resources.LoadAll<Sprite>("Textures/Title/font_gid");

        Platform.SetCallbacks(GCConnectorReceiver.MessageReceived, null, null);
        UpdatePairingCode();
    }

    void Update()
    {
        GearObject.transform.localEulerAngles += new Vector3(0.0f, 0.0f, 0.5f);

        // The counter climbs from 0 to 171, so the code is re-fetched every 172 frames.
        if (170 < updateCount)
        {
            UpdatePairingCode();
            updateCount = 0;
        }
        else
        {
            updateCount++;
        }
    }

    private void UpdatePairingCode()
    {
        string pairingCode;
        int expireTime = 60;

        int resultCode = Platform.GetInputOnlyPairingCode(out expireTime, out pairingCode);
        // A nonzero result shows the code, and zero shows the error text and clears every digit.
        if (0 != resultCode)
        {
            TextObject.text = Localization.Get("TORRAVIA_PAIRINGCODE_TEXT");

            for (int i = 0; i < DigitRenderer.Length; i++)
            {
                DigitRenderer[i].sprite = System.Array.Find(DigitSprite, (Sprite sprite) =>
                {
                    // Digit i takes the sprite named font_gid_ plus character i, so the code needs
                    // at least eight characters; when no sprite matches, Array.Find returns null
                    // and that digit stays blank.
                    return sprite.name.Equals("font_gid_" + pairingCode.Substring(i, 1));
                });
            }
        }
        else
        {
            TextObject.text = Localization.Get("TORRAVIA_PAIRINGCODE_ERRTEXT");
            foreach (var obj in DigitRenderer)
            {
                obj.sprite = null;
            }
        }
    }
}
