/*
 * Holds left and right pools of roadside stones and places one at a row. Each getter returns the
 * first stone whose Z is below the caller's value, or null when none is. SettingStone does nothing
 * when it is given null. Stones sit 260 units out on X and 20 units apart in Z, matching the
 * ground rows.
 */
using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// 足場横っつらにあ"る石
/// エフェクト量の関係で(石)
/// </summary>
public class MapSideStoneController
{
    /// <summary>
    /// 起動時に生成するところやぞ
    /// </summary>
    private static readonly int CreateSideStoneNum = 20;

    /// <summary>
    /// 足場横っつらに配置
    /// </summary>
    private List<GameObject> LeftSideStones = new List<GameObject>();

    /// <summary>
    /// 足場横っつらに配置
    /// </summary>
    private List<GameObject> RightSideStones = new List<GameObject>();

    /// <summary>
    /// 設定をしちゃる
    /// </summary>
    public static void SettingStone(GameObject _stone,int _positionZIndex, bool _isRight) {
        if (_stone == null) { return; }

        // The right side uses -260 on X and the left side +260; row 12 puts a stone at Z 240.
        _stone.transform.position =
            new Vector3((260 * (_isRight ? -1 : 1)), 0, _positionZIndex * 20);
        // The sides turn to mirrored Y angles, 130 on the right and 230 on the left, each 50
        // degrees either side of 180.
        _stone.transform.localEulerAngles =
            new Vector3(0.0f, _isRight ? 130 : 230, 0.0f);
    }


    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="_root">配置物の親オブジェクト</param>
    public void Initialize(GameObject _root) {
    }

    /// <summary>
    /// 使える左側の配置物を取得する
    /// </summary>
    /// <param name="_nowCharacterZPosition">キャラクターの現在Z位置</param>
    /// <returns>使える配置物(なければnull)</returns>
    public GameObject getCanUseSideStone_Left(float _nowCharacterZPosition) {
        // Unlike the ground pools, nothing is created here when every stone is in use; the caller
        // gets null.
        foreach (var tmpObj in LeftSideStones) {
            if (!(tmpObj.transform.position.z < _nowCharacterZPosition)) {
                continue;
            }

            return tmpObj;
        }

        // 使える配置物がない
        return null;
    }

    /// <summary>
    /// 使える右側の配置物を取得する
    /// </summary>
    /// <param name="_nowCharacterZPosition">キャラクターの現在Z位置</param>
    /// <returns>使える配置物(なければnull)</returns>
    public GameObject getCanUseSideStone_Right(float _nowCharacterZPosition) {
        foreach (var tmpObj in RightSideStones) {
            if (!(tmpObj.transform.position.z < _nowCharacterZPosition)) {
                continue;
            }

            return tmpObj;
        }

        // 使える配置物がない
        return null;
    }

    /// <summary>
    /// 配置物のインスタンスを生成する
    /// </summary>
    /// <param name="_parent">親オブジェクト</param>
    /// <param name="_prefab">配置物のプレハブ</param>
    /// <returns>生成した配置物</returns>
    private GameObject CreateStone(GameObject _parent, GameObject _prefab) {
        GameObject tmpStoneInstance = MonoBehaviour.Instantiate(_prefab) as GameObject;
        tmpStoneInstance.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
        // Parks the stone at z -10000, so a getter counts it as free.
        tmpStoneInstance.transform.position = new Vector3(0f, 0f, -10000f);
        tmpStoneInstance.transform.parent = _parent.transform;

        CmnSystem.MobileRendererSetting(tmpStoneInstance);

        return tmpStoneInstance;
    }
}
