/*
 * Keeps three growable pools of scene objects for the running course: ground plates, wall panels
 * and invisible hole-trigger plates. All of them are cloned from children of the field asset
 * bundle and parked at z -10000 under one parent. A pooled object counts as free while its world Z
 * is below the Z the caller passes, so anything left behind the player, or still parked, can be
 * handed out again. When nothing qualifies, a new object is created and appended. The static
 * Setting methods then move a handed-out object into place, so callers must reposition it past the
 * threshold or the next request returns the same object.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// 足場管理クラス
/// </summary>
public class MapGroundPanelController
{
    /// <summary>
    /// 生成する壁パネルの数
    /// </summary>
    public static readonly int CreateMapWallPanelNum = 10;

    /// <summary>
    /// プレイヤー中心の足場数じゃよ
    /// </summary>
    public static readonly int CreateMapGroundPanelNum = 60; 

    /// <summary>
    /// 生成するあなのあいたあんちくしょうの足場やで(初期値は10)
    /// </summary>
    public static readonly int CreateMapHoleCollisionPlateNum = 10;

    /// <summary>
    /// 足場をどれだけのスペースを制作するか
    /// </summary>
    public static readonly float MapPlateSpace = 20; 

    /// <summary>
    /// 足場の大きさを変えるんや☆
    /// </summary>
    private static readonly Vector3 MapPlateScale = new Vector2(1, 0.1f);

    /// <summary>
    /// 傾斜の角度さんばいちゃん
    /// </summary>
    private static readonly Vector3[] SlopeDatas_Rotation = new Vector3[]{
        new Vector3(270, 0, 0), //0:平地
        new Vector3(264.2901f, 0, 0),//1:上り
        new Vector3(275.7099f, 0, 0)//-15f  2:下り
    };

    /// <summary>
    /// 壁のリストやで
    /// </summary>
    private List<GameObject> MapWallPanels = new List<GameObject>();

    /// <summary>
    /// 足場のリストやで
    /// </summary>
    private List<GameObject> MapGroundPanels = new List<GameObject>();

    /// <summary>
    /// 穴判定用足場のリストやで
    /// </summary>
    private List<GameObject> MapHoleCollisionPlates = new List<GameObject>();

    /// <summary>
    /// 足場に使うプレハブやでー
    /// </summary>
    private GameObject MapPlatePrefab;

    /// <summary>
    /// 壁に使うプレハブやで
    /// </summary>
    private GameObject WallPlatePrefab;

    /// <summary>
    /// 壁のテクスチャやん
    /// </summary>
    private Texture2D MapWallPlateTexture;

    /// <summary>
    /// 親オブジェクトよ
    /// </summary>
    private GameObject MapBlockParentObject;

    /// <summary>
    /// 対象足場に合わせて壁を配置する
    /// </summary>
    public static void SettingWallPlate(GameObject _plate, GameObject _settingTargetGroundPlate, bool _isStartWall)
    {
        // Chooses a vertical nudge of -1, 0 or +1 from the target plate's Euler angles. When the Y
        // angle, rounded up, is 180 or more and X is above 270, the nudge is -1. When Y is below
        // 180 and X is above 270, it is +1. Otherwise it is 0. Example: a plate read back as
        // (275.7, 0, 0) gives +1.
        float zoflist = Mathf.CeilToInt(_settingTargetGroundPlate.transform.localEulerAngles.y) >= 180.0f ?
            _settingTargetGroundPlate.transform.localEulerAngles.x > 270 ? -1 : 0 :
            _settingTargetGroundPlate.transform.localEulerAngles.x > 270 ? 1 : 0;

        // Places the wall 200 units below the plate, plus the nudge, and 10 units back in Z; with
        // the +1 example and a plate at (0, 0, 100) the wall lands at (0, -199, 90).
        _plate.transform.position = _settingTargetGroundPlate.transform.position + new Vector3(0, -200f + zoflist, -10f);
        // The wall at the jump's start keeps zero rotation, while the one at the landing plate is
        // turned 180 degrees about Y.
        _plate.transform.localRotation = Quaternion.Euler(_isStartWall ? Vector3.zero : new Vector3(0f, 180.0f, 0f));
    }

    /// <summary>
    /// 地面の床を決めることしちゃかいな
    /// </summary>
    public static void SettingGroundPlate(GameObject _plate, int _positionZIndex, int _floorlevel, int _slopetype) {
        // Z is the row index times 20, so row 7 with floor level 3 sits at (0, 3, 140); the level
        // is used directly as world units.
        _plate.transform.position = new Vector3(0, _floorlevel, MapPlateSpace * _positionZIndex);
        // The slope type indexes the three-entry rotation table: 0 is flat (270 on X), 1 is up and
        // 2 is down, each tilted about 5.71 degrees from flat. Any other value throws
        // IndexOutOfRangeException.
        _plate.transform.localRotation = Quaternion.Euler(SlopeDatas_Rotation[_slopetype]);
        // Resets the tag because a recycled plate may still carry the jump tag the map controller
        // gave it earlier.
        _plate.tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_NORMAL);
        // With the 0.1 vertical texture scale set at creation, each plate shows one tenth of the
        // texture, and the slice follows the row: rows 7 and 17 both get offset 0.7, so the
        // pattern repeats every 10 rows.
        _plate.transform.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, (_positionZIndex % 10) / 10.0f)); // オフセット設定
    }

    /// <summary>
    /// 始点と終点の足場の間に穴判定用足場を配置する
    /// </summary>
    public static void SettingHoleCollisionPlate(GameObject _plate, GameObject _startPlate, GameObject _endPlate) {
        // This is the vector from the plate before the gap to the plate after it; Vector3.Angle
        // gives its unsigned angle to forward, from 0 to 180 degrees.
        var _length = _endPlate.transform.position - _startPlate.transform.position;
        var _angle = Vector3.Angle(Vector3.forward, _length);

        // The unsigned angle cannot tell up from down, so a rising gap makes it negative before it
        // is added to 270.
        if (_startPlate.transform.position.y < _endPlate.transform.position.y) {
            // 上り坂の時
            _angle *= -1;
        }

        // Centres the trigger halfway between the two plates and 15 units lower. Example: start
        // (0, 0, 20) and end (0, 0, 80) give a length of (0, 0, 60) and a centre of (0, -15, 50).
        _plate.transform.position = (_endPlate.transform.position) - (_length / 2) - new Vector3(0, 15, 0);
        // Y scale grows by 2 for every 20 units of Z span, so the 60-unit example gets 6; only the
        // Z part of the span counts.
        _plate.transform.localScale = new Vector3(40, 2 * (_length.z / 20), 1);
        // In the level example the angle is 0, giving (270, 0, 0) like a flat plate; a 10-unit
        // rise over 60 gives about 9.46 degrees, which is negated to about 260.5.
        _plate.transform.localRotation = Quaternion.Euler(new Vector3(270 + _angle, 0, 0));
    }

    /// <summary>
    /// 足場の初期化処理
    /// </summary>
    /// <param name="_type">足場ごとに変わるID的な(アセットバンドルの方を読み込むため)</param>
    /// <param name="_root">足場たちの親オブジェクト</param>
    public void Initialize(int _type, GameObject _root) {
        // 計測開始
        Stopwatch sw = new Stopwatch();
        sw.Start();

        MapBlockParentObject = _root;

        GameObject tmpFieldAssetBundle = ResourceLoader.Instance.GetLoadedResource("Field/FieldAsset_" + _type, true) as GameObject;

        MapPlatePrefab = tmpFieldAssetBundle.transform.FindChild("GroundPanel").gameObject;
        WallPlatePrefab = tmpFieldAssetBundle.transform.FindChild("WallPanel").gameObject;

        // Builds the starting pools of 10 walls, 60 ground plates and 10 hole triggers, indexed
        // from 0 so that names and texture slices follow creation order.
        for (int i = 0; i < CreateMapWallPanelNum; i++)
        {
            GameObject tmpPanel = CreateWallPanel(WallPlatePrefab, MapBlockParentObject, i);
            tmpPanel.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);

            MapWallPanels.Add(tmpPanel);
        }

        for (int i = 0; i < CreateMapGroundPanelNum; i++)
        {
            GameObject tmpPanel = CreateMapPanel(MapPlatePrefab, MapBlockParentObject, i);
            tmpPanel.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);

            MapGroundPanels.Add(tmpPanel);
        }

        for (int i = 0; i < CreateMapHoleCollisionPlateNum; i++) {
            MapHoleCollisionPlates.Add(CreateHoleCollisionPanel(MapPlatePrefab, MapBlockParentObject, i));
        }

        //計測終了
        sw.Stop();
        CmnSystem.DebugLog(0, "[MapGroundPanelController] Initialize Time:" + sw.Elapsed);
    }

    /// <summary>
    /// 使える壁パネルをゲットしちょるけん
    /// </summary>
    public GameObject getCanUseWallPlate(float _nowCharacterZPosition)
    {
        // Scans in list order and hands out the first wall whose Z is below the given value; walls
        // still parked at -10000 pass for any Z above that.
        foreach(GameObject tmpWallPanel in MapWallPanels)
        {
            if (!(tmpWallPanel.transform.position.z < _nowCharacterZPosition))
            {
                continue;
            }

            return tmpWallPanel;
        }

        // ここに到達しているということはパネルが全て使用済みであるため新規追加を行わないといけない
        GameObject tmpReturnObj = CreateWallPanel(WallPlatePrefab, MapBlockParentObject, MapGroundPanels.Count);
        // The pool only grows: when every wall is in use, the new one is appended and kept for
        // later calls.
        MapWallPanels.Add(tmpReturnObj);

        return tmpReturnObj;
    }

    /// <summary>
    /// 使える足場を取得するんさか
    /// </summary>
    public GameObject getCanUseGroundPlate(float _nowCharacterZPosition)
    {
        // Uses the same first-fit rule as the wall pool; the plate is returned where it stands,
        // and the caller must move it.
        foreach (GameObject tmpMapPlate in MapGroundPanels) {
            if (!(tmpMapPlate.transform.position.z < _nowCharacterZPosition)) {
                continue;
            }

            return tmpMapPlate;
        }

        // ここに到達しているということはパネルが全て使用済みであるため新規追加を行わないといけない
        GameObject tmpReturnObj = CreateMapPanel(MapPlatePrefab, MapBlockParentObject, MapGroundPanels.Count);
        MapGroundPanels.Add(tmpReturnObj);

        return tmpReturnObj;
    }

    /// <summary>
    /// 使える穴判定用足場を取得するんやね
    /// </summary>
    public GameObject getCanUseHoleCollisionPlate(float _nowCharacterZPosition) {
        foreach (var _plate in MapHoleCollisionPlates) {
            if (!(_plate.transform.position.z < _nowCharacterZPosition)) {
                continue;
            }

            return _plate;
        }

        // ここに到達しているということはパネルが全て使用済みであるため新規追加を行わないといけない
        GameObject tmpReturnObj = CreateHoleCollisionPanel(MapPlatePrefab, MapBlockParentObject, MapGroundPanels.Count);
        MapHoleCollisionPlates.Add(tmpReturnObj);

        return tmpReturnObj;
    }

    /// <summary>
    /// 壁パネルを生成するばい
    /// </summary>
    private GameObject CreateWallPanel(GameObject _panelPrefab, GameObject _parent, int _index)
    {
        GameObject tmpMapPanel = MonoBehaviour.Instantiate(_panelPrefab) as GameObject;

        tmpMapPanel.name = "WallPanel_" + _index;

        // Parks the new wall far behind the course, so the getters treat it as free until it is
        // placed.
        tmpMapPanel.transform.position = new Vector3(0f, 0f, -10000f);
        tmpMapPanel.transform.parent = _parent.transform;
        tmpMapPanel.transform.localScale = new Vector3(40, 40f, 1);
        tmpMapPanel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

        tmpMapPanel.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
        tmpMapPanel.tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_WALL);

        MeshRenderer tmpMapPanelMeshRenderer = tmpMapPanel.GetComponent<MeshRenderer>();
        tmpMapPanelMeshRenderer.material.mainTextureScale = new Vector2(1, 0.1f);
        tmpMapPanelMeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, (_index % 10) / 10.0f)); // オフセット設定

        // 透過用処理(壁の上部分が見えちゃうのでそこだけ覆いかくしてる)
        tmpMapPanel.transform.renderer.material.mainTextureScale = new Vector2(1f, 1f);
        // These two assignments go to the same material instance as the lines above, so each wall
        // ends with texture scale (1, 1) and offset (1, 1) instead of its per-index slice.
        tmpMapPanel.transform.renderer.material.mainTextureOffset = new Vector2(1f, 1f);

        // Clones the wall as it now stands, with its collider still enabled, to make an inner
        // trigger volume.
        GameObject _transparency = MonoBehaviour.Instantiate(tmpMapPanel) as GameObject;
        // The visible wall loses its solid collider, so contact with a wall is reported only
        // through the clone's trigger.
        tmpMapPanel.collider.enabled = false;
        _transparency.collider.isTrigger = true;
        _transparency.renderer.enabled = false;
        _transparency.transform.parent = tmpMapPanel.transform;
        // Scaling after parenting shrinks the invisible trigger to 95 percent of its local size.
        _transparency.transform.localScale *= 0.95f;

        CmnSystem.MobileRendererSetting(tmpMapPanel);

        return tmpMapPanel;
    }

    /// <summary>
    /// 足場パネルを生成するんじゃよ
    /// </summary>
    private GameObject CreateMapPanel(GameObject _platePrefab, GameObject parent, int _index)
    {
        GameObject tmpMapPanel = MonoBehaviour.Instantiate(_platePrefab) as GameObject;

        tmpMapPanel.name = "Panel_" + _index;

        tmpMapPanel.transform.parent = parent.transform;
        tmpMapPanel.transform.position = new Vector3(0f, 0f, -10000f);
        tmpMapPanel.transform.localRotation = Quaternion.identity;
        tmpMapPanel.transform.localScale = new Vector3(40, 2.1f, 1);

        tmpMapPanel.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
        tmpMapPanel.tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_NORMAL);

        var _collider = tmpMapPanel.GetComponent<MeshCollider>();
        // Object.Destroy takes effect at the end of the frame, so the mesh collider and the new
        // box collider briefly coexist.
        UnityEngine.Object.Destroy(_collider);
        var _boxCol = tmpMapPanel.AddComponent<BoxCollider>();
        // The box is 10 by 10 by 20 in local units and centred 10 back on Z; the panel's (40, 2.1,
        // 1) scale stretches it further.
        _boxCol.size = new Vector3(10, 10, 20);
        _boxCol.center = new Vector3(0, 0, -10);

        // メッシュレンダラー初期化
        MeshRenderer tmpMapPanelMeshRenderer = tmpMapPanel.GetComponent<MeshRenderer>();
        tmpMapPanelMeshRenderer.material.mainTextureScale = new Vector2(1, 0.1f);
        tmpMapPanelMeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, (_index % 10) / 10.0f)); // オフセット設定
        CmnSystem.MobileRendererSetting(tmpMapPanel);

        return tmpMapPanel;
    }

    /// <summary>
    /// 終点用地面プレイヤー判定
    /// </summary>
    private GameObject CreateHoleCollisionPanel(GameObject _prefab, GameObject _parent, int _index) {
        GameObject _instance = MonoBehaviour.Instantiate(_prefab) as GameObject;

        _instance.name = "HoleCollisionPanel_" + _index;

        _instance.transform.position = new Vector3(0f, 0f, -10000f);
        _instance.transform.parent = _parent.transform;
        _instance.transform.localScale = new Vector3(1, 1, 1);
        _instance.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

        // The trigger reports the player entering the gap without blocking them, and the renderer
        // disabled below keeps the plate invisible.
        _instance.collider.isTrigger = true;

        _instance.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
        _instance.tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_HOLE);

        MeshRenderer _instanceRender = _instance.GetComponent<MeshRenderer>();
        _instanceRender.enabled = false;

        return _instance;
    }
}
