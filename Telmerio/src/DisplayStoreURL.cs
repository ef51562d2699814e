/*
 * Scrolls two copies of the same localized text left by 0.1 per frame as a continuous ticker. Once
 * the first copy passes x = -148, both jump back, with the second 148 units behind.
 */
using UnityEngine;

public class DisplayStoreURL : MonoBehaviour
{
    [SerializeField] private TextMesh TextObject01;
    [SerializeField] private TextMesh TextObject02;

    void Start()
    {
        TextObject01.text = TextObject02.text = Localization.Get("TORRAVIA_STOREURL_TEXT");
    }

    void Update()
    {
        TextObject01.transform.localPosition += new Vector3(-0.1f, 0.0f, 0.0f);
        TextObject02.transform.localPosition += new Vector3(-0.1f, 0.0f, 0.0f);

        if (TextObject01.transform.localPosition.x < -148.0f)
        {
            TextObject01.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            TextObject02.transform.localPosition = new Vector3(148.0f, 0.0f, 0.0f);
        }
    }
}
