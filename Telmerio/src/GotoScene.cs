/*
 * Click handler that returns to the previous scene when isEnableSetPreviousScene is set, or else
 * loads the scene named by sceneType unless that is none.
 */
using UnityEngine;

public class GotoScene : MonoBehaviour
{
    public GlobalState.SceneType sceneType;
    public bool isEnableSetPreviousScene = false;

    public void OnClick()
    {
        if (isEnableSetPreviousScene)
        {
            SingletonMonoBehaviour<GameManager>.Instance.GotoPreviousScene();
        }
        else if (sceneType != GlobalState.SceneType.none)
        {
            SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(sceneType.ToString());
        }
    }

    private void Update()
    {
    }
}
