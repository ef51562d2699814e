/*
 * Lays out a mission course row by row from sorted map rows and streams it forward as the player
 * runs. InitializeMap sorts the rows and creates the field, ground and stone controllers. It then
 * places the first 25 rows, spawns the enemies of every row at once and adds ten flat plates
 * behind the start. UpdateMap places rows from CheckedGroundIndex up to five past the camera's far
 * plane, recycling pooled objects left behind. A row with negative Height is a gap, handled with
 * LastSettingPlate and JumpStartPlate, which carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using UnityEngine;



/// <summary>
/// ミッション用個人戦地形生成制御クラス
/// </summary>
public class MissionMapController
{
    /// <summary>
    /// 両サイドに配置物をセットする確率の割合
    /// </summary>
    private readonly static float SideStoneSettingRate; // %指定

    /// <summary>
    /// 生成中の足場たちのX軸感覚
    /// </summary>
    public readonly static float LineSpaceX = 40f;

    /// <summary>
    /// 生成中の足場たちのZ軸感覚
    /// </summary>
    public readonly static float LineSpaceZ = 20f;

    /// <summary>
    /// ラインの最小値
    /// </summary>
    public readonly static short MinLine = -4;

    /// <summary>
    /// ラインの最大値
    /// </summary>
    public readonly static short MaxLine = 4;

    /// <summary>
    /// 敵の生成ラインを半ランダムさせるか(レーンなので初期値true)
    /// </summary>
    private bool IsEnemyRandomSpawn = true;

    /// <summary>
    /// 敵の生成位置を揺らすよ倍率/固定値指定(とりあえずXとZに適応っす)
    /// </summary>
    private float RandomSize = 7f;

    /// <summary>
    /// 制御MAPマスタリスト
    /// </summary>
    private List<MissionMapMasterData> MapDatas;

    /// <summary>
    /// 敵マスタデータリストプロパティ
    /// </summary>
    private Dictionary<int, EnemyMasterData> EnemyMaster;

    /// <summary>
    /// 敵が死んだときにデリゲートで呼ばれる処理結果
    /// </summary>
    private Action<Charactor> EnemyDeadDelegate;

    // これより以下インスタンスをここで管理する理由を強いて挙げるなら
    // どこからアクセスして処理をしたい時に簡単であるということ
    // インアクティブなオブジェクトを探すメソッドは不十分であるためである

    /// <summary>
    /// フィールド管理クラス
    /// </summary>
    private MissionFieldController MissionField;

    /// <summary>
    /// 足場管理クラス
    /// </summary>
    private MapGroundPanelController MapPlateControl;

                  /// <summary>
    /// 横っつらに設置する配置物管理クラス
                  /// </summary>
    private MapSideStoneController MapSideStoneControl;

    /// <summary>
    /// プレイヤーの近くた足場ならチェックすることがあるんじゃ
    /// </summary>
    private int CheckedGroundIndex;

    /// <summary>
    /// 一つ前に設置したプレイヤーの足場
    /// </summary>
    private GameObject LastSettingPlate;

    /// <summary>
    /// ジャンプ開始足場
    /// </summary>
    private GameObject JumpStartPlate;

    /// <summary>
    /// 何体敵を生成したか
    /// </summary>
    private int CreatedEnemyCount;

    /// <summary>
    /// 敵の生成位置に使うダミーパネル
    /// </summary>
    private GameObject dummyPanel;


    /// <summary>
    /// マップの初期化処理
    /// </summary>
    /// <param name="_fieldType">ステージごとに変わる使用するIDだよっっとさ</param>
    /// <param name="_enemylist">敵達の保存先あるっぽい</param>
    /// <param name="_comboTargetList">コンボの焦点を当てるのに使われるらしい</param>
    /// <param name="_mapDatas">マップデータ達</param>
    /// <param name="_enemyMaster">敵マスタデータ</param>
    /// <param name="_player">プレイヤー(主人公だぜ☆)</param>
    /// <param name="_cameraFar">カメラとの距離</param>
    /// <param name="_enemyDeadDelegate">敵が死んだときにやることらしいったら</param>
    public void InitializeMap(int _fieldType, ref List<EnemyCharactor> _enemylist, ref List<Charactor> _comboTargetList,
        List<MissionMapMasterData> _mapDatas, Dictionary<int, EnemyMasterData> _enemyMaster, PlayerCharactor _player,
        int _cameraFar, Action<Charactor> _enemyDeadDelegate)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();

        // 処理開始

        GameObject parent = GameObject.Find("Map").gameObject;
        if(parent == null)
        {
            // Builds a Map object under a 3D object, creating the 3D object too when it is
            // missing.
            GameObject _view3dObject = GameObject.Find("3D");
            if (_view3dObject == null) { _view3dObject = new GameObject("3D"); }
            parent = new GameObject("Map");
            parent.transform.parent = _view3dObject.transform;
        }

        // Find操作の削減と管理を行いやすくする
        // 一番下の処理では初見何やってるかわからない人用にはなるか(?ﾟдﾟ?)
        Light fieldlight = GameObject.Find("Map/light").GetComponent<Light>();

        StringBuilder str = new StringBuilder();
        str.Append("[ MissionMapController ] MapDataLog >>>>>>>>>>\n");
        // Logs the enemy IDs of every row, each zero-padded to ten digits; an ID of 12 prints as
        // 0000000012.
        for(int i = 0 ; i < _mapDatas.Count ; i++)
        {
            List<string> tmpLineDatasToStr = new List<string>();
            foreach (int l in _mapDatas[i].LineDatas) { tmpLineDatasToStr.Add(string.Format("{0:D10}", l)); }
            str.Append(string.Format("Line[ {0:D4} ] : {1}\n", i, string.Join(",",tmpLineDatasToStr.ToArray())));
        }
        
        // ランキッドの時は長すぎて動かなくなるのでDebugLog0にしている
        CmnSystem.DebugLog(0, str.ToString());

        // 初期化処理
        MapDatas = _mapDatas;
        // MapDatas refers to the caller's list, so the Sort below reorders that same list in place
        // by Number; row i then maps to Z i*20.
        EnemyMaster = _enemyMaster;
        EnemyDeadDelegate = _enemyDeadDelegate;

        // 足場が生成される順番に依存しているため番号順に並び替える 
        MapDatas.Sort((a, b) => a.Number - b.Number);

        // フィールド管理初期化
        MissionField = new MissionFieldController(parent, _fieldType, fieldlight); 

        // 足場管理初期化
        MapPlateControl = new MapGroundPanelController();
        // The pool must be initialized before any row is placed, because the getters create
        // objects from its prefabs and parent.
        MapPlateControl.Initialize(_fieldType, parent);

        // 配置物管理初期化
        MapSideStoneControl = new MapSideStoneController();
        MapSideStoneControl.Initialize(parent);

        // Rows 0 to 24 are laid out here, and UpdateMap resumes at row 25.
        int tmpGeneratablePlateNum = 25; // Vertical軸上に配置予定するプレートの数
        CheckedGroundIndex = tmpGeneratablePlateNum;
        for (int i = 0; i < tmpGeneratablePlateNum; i++) {

            // データがないものの生成は行わない
            if(i >= MapDatas.Count)
            {
                // Rows beyond the map data become flat plates at height 0; during setup a plate
                // counts as free once it is more than 60 units behind the player.
                LastSettingPlate = MapPlateControl.getCanUseGroundPlate(_player.CharacterTransform.position.z - 60);
                MapGroundPanelController.SettingGroundPlate(LastSettingPlate, i, 0, 0);
                continue;
            }

            MissionMapMasterData tmpData = MapDatas[i];

            // jump台の終点ならばその終点足場(次の足場へ向かう足場)にジャンプ終点タグを付証する
            if(tmpData.Height < 0 && JumpStartPlate == null) {

                // This needs a plate already placed, so the first row must not have a negative
                // Height; the negative row itself gets no plate. Trace: heights 0, 0, -1, -1, 0
                // for rows 0 to 4 tag plate 1 as the jump start at row 2, skip row 3 and close the
                // gap at row 4.
                JumpStartPlate = LastSettingPlate;
                JumpStartPlate.tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_JUMP); //終了
                continue;
            }

            // ジャンプ中であるならば足場は生成しない
            if(tmpData.Height < 0)
            {
                continue;
            }

            // 初期化処理
            LastSettingPlate = MapPlateControl.getCanUseGroundPlate(0);
            // With threshold 0, parked plates at -10000 qualify, but plates already placed at Z
            // i*20, which is 0 or more, do not, so each row gets its own plate.
            MapGroundPanelController.SettingGroundPlate(LastSettingPlate, i, tmpData.Height, tmpData.Slopedir);

            // ジャンプ開始足場情報が入っていた場合の処理
            if (JumpStartPlate != null) {
                // In the trace above, walls go to plate 1, unrotated, and to plate 4, turned 180
                // degrees. The hole trigger spans Z 20 to 80 and is centred at Z 50, 15 units
                // lower.
                MapGroundPanelController.SettingWallPlate(MapPlateControl.getCanUseWallPlate(0), JumpStartPlate, true);

                MapGroundPanelController.SettingWallPlate(MapPlateControl.getCanUseWallPlate(0), LastSettingPlate, false);

                MapGroundPanelController.SettingHoleCollisionPlate(MapPlateControl.getCanUseHoleCollisionPlate(0), JumpStartPlate, LastSettingPlate);

                // Clearing the start lets the next negative row open a new gap.
                JumpStartPlate = null;
            }

            // 左右に配置物をおく処理(うまく動いているかは不明っす)
            if(i > 5 && UnityEngine.Random.Range(0.0f, 100.0f) <= SideStoneSettingRate) {
                // Rows 0 to 5 never get stones. Each side rolls its own number from 0 to 100
                // against the rate, and a null stone is ignored by SettingStone.
                MapSideStoneController.SettingStone(MapSideStoneControl.getCanUseSideStone_Left(0), i, false);
            }

            if(i > 5 && UnityEngine.Random.Range(0.0f, 100.0f) <= SideStoneSettingRate) {
                MapSideStoneController.SettingStone(MapSideStoneControl.getCanUseSideStone_Right(0), i, true);
            }
        }

        // 敵を生成する処理
        dummyPanel = new GameObject();
        for (int i = 0; i < MapDatas.Count; i++) {

            MissionMapMasterData tmpData = MapDatas[i];

            // Enemies for all rows are spawned now, not streamed. The dummy object only carries a
            // row's height and its Z of i*20 into CreateEnemy, so the enemies of a gap row get its
            // negative height.
            dummyPanel.transform.position = new Vector3(0, tmpData.Height, i * 20f);
            CreateEnemy(tmpData, i, dummyPanel, _player, ref _enemylist, ref _comboTargetList, EnemyDeadDelegate);
        }

        // プレイヤーの前方に足場を配置
        int index = 0;
        // Places ten flat plates behind the start at rows 0 to -9, Z 0 to -180. Each pass asks for
        // a plate below -index*20 and moves it to exactly that Z; the loop ends through index <
        // 10.
        while (MapPlateControl.getCanUseGroundPlate(index * -MapGroundPanelController.MapPlateSpace) != null && index < 10) {
            GameObject _setingPlate = MapPlateControl.getCanUseGroundPlate(index * -MapGroundPanelController.MapPlateSpace);
            MapGroundPanelController.SettingGroundPlate(_setingPlate, -index, 0, 0);
            index++;
        }

        // プレイヤーの走行エフェクト再生
        _player.SettingRunningEffect(_fieldType);

        // 処理終了
        sw.Stop();
        // ランキッドの時は長すぎて動かなくなるのでDebugLog0にしている
        CmnSystem.DebugLog(0, "[ MissionMapController ] InitializeMap Time:" + sw.Elapsed);
    }

    /// <summary>
    /// フィールドMAPの更新処理
    /// </summary>
    /// <param name="_enemylist">敵らのリスト</param>
    /// <param name="_comboTargetList">コンボ対象になる敵たちらの一覧</param>
    /// <param name="_player">プレイヤー</param>
    public void UpdateMap(ref List<EnemyCharactor> _enemylist, ref List<Charactor> _comboTargetList, PlayerCharactor _player)
    {
        // フィールドやエフェクトを動かす
        MissionField.FieldUpdate(_player);

        // 足場配置
        int tmpPlayerNearPlate = Mathf.CeilToInt((_player.CharacterTransform.position.z + _player.PlayerCamera.farClipPlane) / 20f);
        // Rows are placed up to the one covering the camera's far plane, plus five more. Example:
        // player Z 100 and far plane 500 give ceil(600 / 20) = 30, then 35, so rows 25 to 34 are
        // placed and CheckedGroundIndex becomes 35.
        tmpPlayerNearPlate += 5; //プレイヤーの前方に余分に配置するようにする

        // 前回チェック地点よりも使用チェック地点にいなけれる終了
        if(CheckedGroundIndex > tmpPlayerNearPlate) { return; }

        // When CheckedGroundIndex equals the target, nothing is placed; the early return above
        // only catches a target that has moved backward.
        for (int i = CheckedGroundIndex; i < tmpPlayerNearPlate; i++) {

            // データがないものの生成は行わない
            if (i >= MapDatas.Count) {
                // During play a plate is reused only once it is more than 160 units behind the
                // player, wider than the 60 used at setup.
                LastSettingPlate = MapPlateControl.getCanUseGroundPlate(_player.CharacterTransform.position.z - 160f);
                MapGroundPanelController.SettingGroundPlate(LastSettingPlate, i, 0, 0);
                continue;
            }

            MissionMapMasterData tmpData = MapDatas[i];

            // jump台の終点ならばその終点足場(次の足場へ向かう足場)にジャンプ終点タグを付証する
            if (tmpData.Height < 0 && JumpStartPlate == null) {

                // Same gap handling as in InitializeMap. JumpStartPlate can carry over from an
                // earlier call, so a gap may open in one call and close in a later one.
                JumpStartPlate = LastSettingPlate;
                JumpStartPlate.tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_JUMP); //終了
                continue;
            }

            // ジャンプ中であるならば足場は生成しない
            if (tmpData.Height < 0) {
                continue;
            }

            // 初期化処理
            LastSettingPlate = MapPlateControl.getCanUseGroundPlate(_player.CharacterTransform.position.z - 160f);
            MapGroundPanelController.SettingGroundPlate(LastSettingPlate, i, tmpData.Height, tmpData.Slopedir);

            // ジャンプ開始足場情報が入っていた場合の処理
            if (JumpStartPlate != null) {
                // Walls are recycled once they are 60 units behind the player, and hole triggers
                // as soon as they are behind the player's Z.
                MapGroundPanelController.SettingWallPlate(MapPlateControl.getCanUseWallPlate(_player.CharacterTransform.position.z - 60f), JumpStartPlate, true);

                MapGroundPanelController.SettingWallPlate(MapPlateControl.getCanUseWallPlate(_player.CharacterTransform.position.z - 60f), LastSettingPlate, false);

                MapGroundPanelController.SettingHoleCollisionPlate(MapPlateControl.getCanUseHoleCollisionPlate(_player.CharacterTransform.position.z), JumpStartPlate, LastSettingPlate);

                JumpStartPlate = null;
            }

            // 左右に配置物をおく処理(うまく動いているかは不明っす)
            if (i > 5 && UnityEngine.Random.Range(0.0f, 100.0f) <= SideStoneSettingRate) {
                MapSideStoneController.SettingStone(MapSideStoneControl.getCanUseSideStone_Left(_player.CharacterTransform.position.z - 60f), i, false);
            }

            if (i > 5 && UnityEngine.Random.Range(0.0f, 100.0f) <= SideStoneSettingRate) {
                MapSideStoneController.SettingStone(MapSideStoneControl.getCanUseSideStone_Right(_player.CharacterTransform.position.z - 60f), i, true);
            }
        }

        // 現在足場チェック位置情報を更新
        CheckedGroundIndex = tmpPlayerNearPlate;
    }

    /// <summary>
    /// 敵を生成する処理
    /// </summary>
    /// <param name="_d">データ</param>
    /// <param name="_lineIndex">行アクセス番号？</param>
    /// <param name="_onPanel">敵を置く足場</param>
    /// <param name="_player">プレイヤー</param>
    /// <param name="_refEnemyList">敵ちゃんの参照リスト</param>
    /// <param name="_comboTargetList">コンボ対象の一覧</param>
    /// <param name="_deadDelegate">敵が死んだときの処理</param>
    private void CreateEnemy(MissionMapMasterData _d, int _lineIndex, GameObject _onPanel, PlayerCharacterBase _player,
        ref List<EnemyCharactor> _refEnemyList, ref List<Charactor> _comboTargetList, Action<Charactor> _deadDelegate)
    {
        for (int i = 0; i < _d.LineDatas.Length; i++) {
            int _eID = _d.LineDatas[i];
            // IDs of 0 or below mark empty cells; any other ID must exist in EnemyMaster, or the
            // lookup throws KeyNotFoundException.
            if(_eID <= 0)
            {
                continue;
            }
            EnemyMasterData _emd = EnemyMaster[_eID];
            // Cells are centred on X and mirrored, then jittered by up to 7 either way. Example
            // with five cells: the centre is 2, so cell 0 lands near X 40 and cell 4 near X -40.
            float tmpPosX = -((i - ((_d.LineDatas.Length - 1) / 2.0f)) * 20f + (IsEnemyRandomSpawn ? UnityEngine.Random.Range(-this.RandomSize, this.RandomSize) : 0));
            // Z is the row times 20 with its own independent jitter; Y follows the panel, or is -1
            // when no panel is given.
            Vector3 _pos = new Vector3(tmpPosX, _onPanel != null ? _onPanel.transform.position.y : -1, _lineIndex * 20 + (IsEnemyRandomSpawn ? UnityEngine.Random.Range(-this.RandomSize, this.RandomSize) : 0));
            // Names join the model name to a running three-digit count shared across all rows, so
            // the eighth enemy created gets the suffix _007.
            var tmpEnemcy = new EnemyCharactor(_eID,
                string.Format("{0}_{1:D3}",_emd.ModelName, CreatedEnemyCount++), _emd.ModelName, "Enemy",
                _pos, _emd.Score, 0);

            tmpEnemcy.SetDefaultStatus(new Status(_emd.Life, 0, _emd.Attack, _emd.Defense, _emd.Speed, 0));

            if(_emd.WeaponData != null)
            {
                tmpEnemcy.AddWeapon(Weapon.CreateWeapon(tmpEnemcy, _emd.WeaponData));
            }

            tmpEnemcy.SetEnemyType(_emd.Type);
            tmpEnemcy.AI.InitializeAI(_player, null);

            tmpEnemcy.setDeadDelegate(_deadDelegate);
            _refEnemyList.Add(tmpEnemcy);

            // The tag is checked on the enemy's game object after construction; only enemies
            // tagged as combo field objects also join the combo target list.
            if(tmpEnemcy.GetGameObject().tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
            {
                _comboTargetList.Add(tmpEnemcy);
            }
        }
    }
}
