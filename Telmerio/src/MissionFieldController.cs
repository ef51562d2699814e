/*
 * Builds the visual surroundings of a mission from a field type and then animates them with the
 * player. The constructor loads the field asset bundle and its settings text, and places two
 * copies of the field model 2000 units apart. It applies the settings to global fog and ambient
 * light, the background sky, the distant panel, the sky camera and the supplied light, and creates
 * a root for field effects. FieldUpdate scrolls the shared animated material, moves the spot light
 * when one is set, and keeps the effects root on the player.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// フィールドを管理するクラス
/// </summary>
public class MissionFieldController
{
    /// <summary>
    /// フィールドタイプ
    /// </summary>
    private int FieldType;

    /// <summary>
    /// フィールドの雰囲気にあった素材と組み合わせしたおぼこいライトちゃん
    /// </summary>
    private Light FieldLight;

    /// <summary>
    /// 主人公の影になるライト
    /// </summary>
    private Light PlayerSpotLight;

    /// <summary>
    /// フィールドの保持先たよ
    /// </summary>
    private GameObject FieldParent;

    /// <summary>
    /// フィールドのインスタンスを保存するリスト
    /// </summary>
    private List<GameObject> FieldModelInstance;

    /// <summary>
    /// アニメーションを行うマテリアルだよ(レーンだけ流れるってな)(例)雲
    /// </summary>
    private Material AnimationMaterial;

    /// <summary>
    /// スカイボックス用カメラやね
    /// </summary>
    private Camera SkyBoxCamera;

    /// <summary>
    /// 遠くに見える風景に対応するObjectやな
    /// </summary>
    private GameObject BackGroundSkyObject;

    /// <summary>
    /// 背景にある影っすね(シーンによって消えたり)
    /// </summary>
    private GameObject BackGroundViewPanelObject;

    /// <summary>
    /// 更新される場所
    /// </summary>
    private GameObject FieldEffectsObjectsRoot;


    /// <summary>
    /// フィールドのインスタンス生成数
    /// </summary>
    private static readonly int CreateFieldInstanceNum = 2;

    /// <summary>
    /// コンストラクタ？みたいなもん
    /// </summary>
    /// <param name="_parent">親オブジェクトのゲームオブジェクトですなぁ</param>
    /// <param name="_fieldType">使用フィールドのID確保したのがあるんだよ</param>
    /// <param name="_fieldLight">なんか光る的な部分</param>
    public MissionFieldController(GameObject _parent, int _fieldType, Light _fieldLight)
    {
        FieldParent = _parent;
        FieldLight = _fieldLight;

        FieldModelInstance = new List<GameObject>();
        // Loads the same bundle the ground panel pool uses; the loop below only logs the names of
        // its children.
        GameObject tmpResult = ResourceLoader.Instance.GetLoadedResource("Field/FieldAsset_" + _fieldType, true) as GameObject;
        for (int i = 0; i < tmpResult.transform.childCount; i++) {
            CmnSystem.DebugLog(0, "[ CheckLog ] FieldAssetBundleInObject : " + tmpResult.transform.GetChild(i).name);
        }
        TextAsset _fieldSettingData = ResourceLoader.Instance.GetLoadedResource("Field/FieldSetting_" + _fieldType, true) as TextAsset;
        // Parses the per-field settings text; the stored field type comes from that data, not from
        // the constructor argument.
        var tmpFsd = new MapSettingData(_fieldSettingData);
        FieldType = (int)tmpFsd.FieldType;

        for (int _i = 0; _i < CreateFieldInstanceNum; _i++) {
            GameObject _fieldModel = MonoBehaviour.Instantiate(tmpResult.transform.FindChild("MissionField").gameObject) as GameObject;
            _fieldModel.transform.parent = FieldParent.transform;
            // Copy 0 sits at z 0 and copy 1 at z 2000, each parented under the field root.
            _fieldModel.transform.position = new Vector3(0, 0, 2000 * _i);
            FieldModelInstance.Add(_fieldModel);
        }

        RenderSettings.fog = tmpFsd.Mission_FieldFogUse;
        RenderSettings.fogColor = tmpFsd.Mission_FogColor;
        // Unity uses fog density only in exponential fog modes and the start and end distances
        // only in linear mode, so both kinds of value are set.
        RenderSettings.fogDensity = 1.0f;
        // The range needs at least two entries: index 0 is the distance where fog starts and index
        // 1 where it reaches full strength.
        RenderSettings.fogStartDistance = tmpFsd.Mission_FieldFogRange[0];
        RenderSettings.fogEndDistance = tmpFsd.Mission_FieldFogRange[1];
        RenderSettings.ambientLight = tmpFsd.Mission_AmbientColor;

        if (!String.IsNullOrEmpty(tmpFsd.Mission_AnimationMaterialObjectName)) {
            // The animated material is taken from the first copy and shared with the other copies.
            GameObject _matObj = FieldModelInstance[0].transform.FindChild(tmpFsd.Mission_AnimationMaterialObjectName).gameObject;
            // Reading material gives the first copy its own material instance. Assigning that
            // instance as sharedMaterial on the other copies makes one offset change in
            // FieldUpdate scroll every copy.
            AnimationMaterial = _matObj.renderer.material;
            for (int _i = 1; _i < FieldModelInstance.Count; _i++) {
                FieldModelInstance[_i].transform.FindChild(tmpFsd.Mission_AnimationMaterialObjectName).gameObject.renderer.sharedMaterial = AnimationMaterial;
            }
        }

        // The background prefab comes from Resources rather than the field bundle and must contain
        // the sky, distant panel and camera children found below.
        GameObject _backGroundView = MonoBehaviour.Instantiate(Resources.Load("Prefabs/BackGroundView") as GameObject) as GameObject;
        BackGroundSkyObject = _backGroundView.transform.FindChild("grassy_sky").gameObject;
        BackGroundViewPanelObject = _backGroundView.transform.FindChild("grassy_enkei").gameObject;
        SkyBoxCamera = _backGroundView.transform.FindChild("LongRangeCamera").gameObject.GetComponent<Camera>();
        CmnSystem.MobileRendererSetting(_backGroundView);

        // When the bundle has a Cloud child, its texture replaces the sky's; otherwise the sky
        // object is turned off. An Enkei child drives the distant panel in the same way.
        if (tmpResult.transform.FindChild("Cloud") != null) {
            BackGroundSkyObject.renderer.material.mainTexture = tmpResult.transform.FindChild("Cloud").gameObject.renderer.material.mainTexture;
        } else {
            BackGroundSkyObject.SetActive(false);
        }

        if (tmpResult.transform.FindChild("Enkei") != null) {
            BackGroundViewPanelObject.renderer.material.mainTexture = tmpResult.transform.FindChild("Enkei").renderer.material.mainTexture;
        } else {
            BackGroundViewPanelObject.SetActive(false);
        }

        // The offset is added to the prefab's own position, while the scale is replaced outright.
        BackGroundViewPanelObject.transform.position += tmpFsd.Mission_BackGroundPanelViewAddPosition;
        BackGroundViewPanelObject.transform.localScale = tmpFsd.Mission_BackGroundPanelViewChangeScale;
        SkyBoxCamera.backgroundColor = tmpFsd.Mission_SkyBoxCameraBackGroundColor;

        FieldLight.color = tmpFsd.Mission_FieldLightColor;
        FieldLight.intensity = tmpFsd.Mission_FieldLightIntensity;

        // The shadow settings are fixed values, not read from the settings data.
        FieldLight.shadows = UnityEngine.LightShadows.Hard;
        FieldLight.shadowStrength = 0.64f;
        FieldLight.shadowBias = 2f;

        // フィールドエフェクト用Object生成
        FieldEffectsObjectsRoot = new GameObject();
        // An empty object under the field root; FieldUpdate moves it to the player's position on
        // every call.
        FieldEffectsObjectsRoot.name = "FieldEffectsObjectsRoot";
        FieldEffectsObjectsRoot.transform.parent = FieldParent.transform;
        FieldEffectsObjectsRoot.transform.position = new Vector3(0f, 0f, 0f);
        FieldEffectsObjectsRoot.transform.localScale = Vector3.one;

        foreach (var _mdl in FieldModelInstance) {
            CmnSystem.MobileRendererSetting(_mdl);
        }
    }


    /// <summary>
    /// フィールド素材を管理するオブジェクトが動く鴨
    /// </summary>
    /// <param name="_player">プレイヤー</param>
    public void FieldUpdate(PlayerCharactor _player)
    {
        if (AnimationMaterial != null)
        {
            // Shifts the texture 0.01 to the left on X per call, so a full texture width passes
            // every 100 calls; the speed follows how often this is called.
            AnimationMaterial.SetTextureOffset("_MainTex", AnimationMaterial.mainTextureOffset - new Vector2(0.01f, 0.0f));
        }

        // Skipped while no spot light is set; when one is set, it is kept 5 units above and 15
        // units ahead of the model centre.
        if (PlayerSpotLight != null)
        {
            PlayerSpotLight.gameObject.transform.position =
                _player.ModelCenterObjectTransform.position + new Vector3(0, 5, 15);
        }

        // Only the position follows the player; the root's rotation and scale stay as the
        // constructor set them.
        FieldEffectsObjectsRoot.transform.position = _player.CharacterTransform.position;
    }

}
