/*
 * Builds a level as a row of floor panels along z, spaced 20 units apart and grouped ten per child
 * block under the scene object "Map", with optional cliffs at x = ±260. CreateMapFromLocalData
 * reads the rows from CSV text resources. CreateMapAndEnemy takes already parsed map data and also
 * spawns enemies into the caller's list. Both pass each row through CreateMapPanel and
 * CreateRockObject and collect the panels in MapPanels, with null where a row is a hole. Only
 * after every row exists do they call SetMapPanelTagAndCreateHoleCollisionAndWallPanel, which
 * needs the whole list to find where each gap starts and ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// マップ
/// </summary>
public class Map {
    /// <summary>
    /// When true, CreateMapAndEnemy shifts each spawned enemy's x and z by a random float between
    /// -RandomSize and RandomSize. CreateMapFromLocalData spawns no enemies and does not read
    /// either field.
    /// </summary>
    private bool	IsEnemyRandomSpawn	= true;
    private float	RandomSize			= 7f;

	/// <summary>
	/// Create Map From Local Data
	/// </summary>
	/// <param name="enemylist">Enemylist.</param>
	public void CreateMapFromLocalData (ref List<EnemyCharactor> enemylist){
        // Keeps the caller's list object; this path adds no enemies to it.
        enemylistBuff = enemylist;

		// Each resource is split on '\n' into rows. The loop below skips the first two rows of Map
		// and MapEnemy and reads data from row index 2 on.
		MapArray		= ((TextAsset)Resources.Load("Datas/Map")).text.Split("\n"[0]);
		MapEnemyArray	= ((TextAsset)Resources.Load("Datas/MapEnemy")).text.Split("\n"[0]);
		EnemyMasterArray= ((TextAsset)Resources.Load("Datas/EnemyMaster")).text.Split("\n"[0]);
		WeaponMasterArray=((TextAsset)Resources.Load("Datas/WeaponMaster")).text.Split("\n"[0]);
        
		GameObject mapContainer	= GameObject.Find("Map").gameObject;

		// One block per ten rows, rounded up, counted from the full row array including the two
		// skipped rows. For example, 25 rows give 3 blocks, and data rows 0 to 22 land in blocks
		// 0, 1 and 2 through i/10.
		GameObject[] mapBlock		= new GameObject[Mathf.CeilToInt(MapArray.Length/10f)];
		for(int i=0;i<mapBlock.Length;i++){
			GameObject _mapblock = new GameObject("MapBlock"+i);
			_mapblock.transform.parent = mapContainer.transform;

			mapBlock[i]	= _mapblock;
		}

		MapPanels		= new List<GameObject>();
		for(int i=0;i<MapArray.Length-2;i++){
			// Row i+2 of MapEnemy must line up with row i+2 of Map. Columns 2 to 5 of the map row
			// and 2 to 18 of the enemy row go to the constructor in that order, and any cell that
			// is not an integer makes int.Parse throw.
			string[] _mapArray			= MapArray[i+2].Split(","[0]);
			string[] _mapEnemyArray	= MapEnemyArray[i+2].Split(","[0]);

			MissionMapMasterData mapinfo= new MissionMapMasterData(
                                           i,
                                           int.Parse(_mapArray[2]),
                                           int.Parse(_mapArray[3]),
                                           int.Parse(_mapArray[4]),
                                           int.Parse(_mapArray[5]),
                                           int.Parse(_mapEnemyArray[2]),
                                           int.Parse(_mapEnemyArray[3]),
                                           int.Parse(_mapEnemyArray[4]),
                                           int.Parse(_mapEnemyArray[5]),
                                           int.Parse(_mapEnemyArray[6]),
                                           int.Parse(_mapEnemyArray[7]),
                                           int.Parse(_mapEnemyArray[8]),
                                           int.Parse(_mapEnemyArray[9]),
                                           int.Parse(_mapEnemyArray[10]),
                                           int.Parse(_mapEnemyArray[11]),
                                           int.Parse(_mapEnemyArray[12]),
                                           int.Parse(_mapEnemyArray[13]),
                                           int.Parse(_mapEnemyArray[14]),
                                           int.Parse(_mapEnemyArray[15]),
                                           int.Parse(_mapEnemyArray[16]),
                                           int.Parse(_mapEnemyArray[17]),
                                           int.Parse(_mapEnemyArray[18]));

            // Panel i goes into block i/10. A negative height yields null, which still takes slot
            // i, so list indexes stay equal to row numbers.
            MapPanels.Add(CreateMapPanel(mapBlock[(int)(i/10)], i, mapinfo.Height, mapinfo.Slopedir));
			CreateRockObject(mapBlock[(int)(i/10)], mapinfo.LeftRock, -260, i);
			CreateRockObject(mapBlock[(int)(i/10)], mapinfo.RightRock, 260, i);
		}
        // Runs last because hole detection compares neighbouring entries of the finished list.
        SetMapPanelTagAndCreateHoleCollisionAndWallPanel( ref MapPanels );
	}

    private string[] MapArray;
	private string[] MapEnemyArray;
	private string[] EnemyMasterArray;
    private string[] WeaponMasterArray;
	private List<EnemyCharactor> enemylistBuff;
    private List<GameObject> MapPanels;

	/// <summary>
	/// Creates the map and its enemies.
	/// </summary>
	/// <param name="enemylist">Enemylist.</param>
	/// <param name="_mapDatas">Map datas.</param>
	/// <param name="_enemyMaster">Enemy master.</param>
	/// <param name="_player">Player.</param>
	/// <param name="_enemyDeadDelegate">Enemy dead delegate.</param>
	public void CreateMapAndEnemy (ref List<EnemyCharactor> enemylist, List<MissionMapMasterData> _mapDatas , Dictionary<int, EnemyMasterData> _enemyMaster,PlayerCharactor _player, System.Action<Charactor> _enemyDeadDelegate ){
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[Map] CreateMapAndEnemy Start >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");

        // Times the whole build; the elapsed time is printed in the closing log.
        Stopwatch sw	= new Stopwatch();
        sw.Start();

        enemylistBuff   = enemylist;

        // Sorts the caller's list in place by Number, ascending, so index i and its position z =
        // i*20 follow Number order rather than the order the data arrived in.
        _mapDatas.Sort((a,b) => { return a.Number - b.Number; } );

		GameObject mapContainer	= GameObject.Find("Map").gameObject;

		// Ten rows per block, rounded up; for example, 23 rows give 3 blocks.
		GameObject[] mapBlock		= new GameObject[Mathf.CeilToInt(_mapDatas.Count/10f)];
		for(int i=0;i<mapBlock.Length;i++){
			GameObject _mapblock = new GameObject("MapBlock"+i);
			_mapblock.transform.parent = mapContainer.transform;

			mapBlock[i]	= _mapblock;
		}

		MapPanels		= new List<GameObject>();
        for(int i=0;i<_mapDatas.Count;i++){
            MissionMapMasterData mapinfo    = _mapDatas[i];

			MapPanels.Add(CreateMapPanel(mapBlock[(int)(i/10)], i, mapinfo.Height, mapinfo.Slopedir));
			CreateRockObject(mapBlock[(int)(i/10)], mapinfo.LeftRock, -260, i);
			CreateRockObject(mapBlock[(int)(i/10)], mapinfo.RightRock, 260, i);

			// Each LineDatas entry is one lateral spawn column, and ids of 0 or below mean the
			// column is empty. An id missing from _enemyMaster makes the dictionary indexer throw
			// KeyNotFoundException.
			for(int n=0;n<mapinfo.LineDatas.Length;n++){
				int _masterid	= mapinfo.LineDatas[n];
				if(_masterid <= 0){continue;}

				EnemyMasterData _datum	= _enemyMaster[_masterid];

				// x spaces the columns 20 units apart, centred and mirrored: with 5 entries, n=0
				// gives -((0-2)*20)=40 and n=4 gives -40, before jitter. y takes the local height
				// of the panel just added, or -1 when this row is a hole. z matches the panel's
				// i*20.
				Vector3 setpos			= new Vector3(-((n-(mapinfo.LineDatas.Length-1)/2f)*20f+(IsEnemyRandomSpawn ? Random.Range(-RandomSize,RandomSize) : 0f)),
                                                      MapPanels[MapPanels.Count-1] != null ? MapPanels[MapPanels.Count-1].transform.localPosition.y : -1f,
                                                      i*20+(IsEnemyRandomSpawn ? Random.Range(-RandomSize,RandomSize) : 0f));
				// The name suffix is the list count before this add, padded to three digits; for
				// example, with 7 enemies already listed the new one gets "_007".
				EnemyCharactor _addEnemy= new EnemyCharactor(_masterid, string.Format("{0}_{1:D3}",_datum.Name,enemylistBuff.Count), _datum.ModelName, "Enemy", setpos, _datum.Score,0);
				_addEnemy.SetDefaultStatus(new Status(_datum.Life, 0, _datum.Attack, _datum.Defense, _datum.Speed, 0));

                // Only enemies whose master data carries weapon data get a weapon.
                if(_datum.WeaponData != null){
                    _addEnemy.AddWeapon(Weapon.CreateWeapon((Charactor)_addEnemy, _datum.WeaponData));
                }
				_addEnemy.SetEnemyType(_datum.Type);

				_addEnemy.AI.InitializeAI(_player, null);

				// Each enemy gets the death callback before it is added, so every enemy added here
				// reports to _enemyDeadDelegate.
				_addEnemy.setDeadDelegate(_enemyDeadDelegate);

				// enemylistBuff is the caller's list object, so the enemies appear in that list
				// directly.
				enemylistBuff.Add(_addEnemy);
			}
		}
        SetMapPanelTagAndCreateHoleCollisionAndWallPanel( ref MapPanels );
        sw.Stop();
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[Map] CreateMapAndEnemy End[ "+ sw.Elapsed +" ] >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
	}
    /// <summary>
    /// マップパネルを作成します
    /// </summary>
    /// <returns>The map panel.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="floorlevel">Floorlevel.</param>
    /// <param name="slopetype">Slopetype.</param>
    public GameObject CreateMapPanel(GameObject parent, int id, int floorlevel, int slopetype){
        // A negative height means no floor here. The null return leaves a gap that
        // SetMapPanelTagAndCreateHoleCollisionAndWallPanel turns into a hole.
        if ( floorlevel < 0 ) {
			return null;
        }

		// The layer and texture are written onto the loaded prefab before it is cloned, so the
		// clone inherits them.
		GameObject panel		= (GameObject)Resources.Load("3DModels/panel");
        panel.layer             = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
        // IslandBgType picks the ground texture: 1 is snow, 2 is volcano and any other value is
        // grass. All three use a vertical tile scale of 0.1, so each panel shows a tenth of the
        // texture.
        switch ( SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType ) {
        case 1:    // 雪原
	        panel.transform.renderer.materials[0].mainTexture 		= Resources.Load<Texture>("3DModels/bg/snow/snow_plainA1");
            panel.transform.renderer.materials[0].mainTextureScale	= new Vector2( 1.0f, 0.1f );
            break;
        case 2:    // 火山
	        panel.transform.renderer.materials[0].mainTexture 		= Resources.Load<Texture>("3DModels/bg/volcano/tex/volcano_ground");
            panel.transform.renderer.materials[0].mainTextureScale	= new Vector2( 1.0f, 0.1f );
            break;
        default:   // 草原
	        panel.transform.renderer.materials[0].mainTexture 		= Resources.Load<Texture>("3DModels/bg/mission/grassy_plainA1");
            panel.transform.renderer.materials[0].mainTextureScale	= new Vector2( 1.0f, 0.1f );
            break;
        }
        int floorposy			= floorlevel;
        
		// The height is used directly as y, and z = id*20 matches the spacing used for enemies and
		// cliffs.
		panel					= (GameObject)GameObject.Instantiate(panel, new Vector3(0, floorposy, id*20), Quaternion.identity);
		panel.name				= "Panel_" + id;
		panel.transform.parent	= parent.transform;
		panel.transform.localScale	= new Vector3(40, 2, 1);
		// Rotating 270° about x lays the panel flat, so its scaled y axis then runs along z.
		panel.transform.localRotation= Quaternion.Euler(new Vector3(270,0,0));
        // renderer.material gives this clone its own material. The per-panel offset (id%10)/10,
        // for example 0.3 for id 13, steps through the tenths of the texture and repeats every ten
        // panels.
        panel.transform.renderer.material.SetTextureOffset("_MainTex", new Vector2((float)0, (float)(id % 10) / 10));

		// Slope types 1 and 2 tilt the panel 5.7099° one way or the other, an angle whose tangent
		// is 0.1. They also stretch its length to 2.0099, about 2 divided by that angle's cosine,
		// so the tilted panel still spans the same distance along z. Any other value stays flat.
		if(slopetype==1) {
			panel.transform.localRotation= Quaternion.Euler(new Vector3(264.2901f,0,0));
			panel.transform.localScale	= new Vector3(40, 2.0099f, 1);
		}else if(slopetype==2) {
			panel.transform.localRotation= Quaternion.Euler(new Vector3(275.7099f,0,0));
			panel.transform.localScale	= new Vector3(40,2.0099f, 1);
		}

		return panel;
	}

	/// <summary>
	/// Places a cliff beside panel zpos. Ids of 0 or below add nothing, 1 keeps the prefab scale, 2
	/// uses a tall (20,40,20) scale and any other id a low (20,10,20) one. The left side (negative
	/// x) is turned to 130° and the right to 230°, and the cliff shares the panel's z of zpos*20.
	/// </summary>
	public void CreateRockObject(GameObject parent, int rockid, int xpos, int zpos){
		if(rockid<=0){return;}

		if(rockid == 1) {
			GameObject cliff = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/cliff"), new Vector3(xpos, 0, zpos*20), Quaternion.Euler(new Vector3(0,(xpos<0 ? 130 : 230),0)));
            cliff.layer		= LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
			cliff.transform.parent = parent.transform;
        } else if ( rockid == 2 ) {
			GameObject cliff = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/cliff"), new Vector3(xpos, 0, zpos*20), Quaternion.Euler(new Vector3(0,(xpos<0 ? 130 : 230),0)));
            cliff.layer		= LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
			cliff.transform.localScale= new Vector3(20,40,20);
			cliff.transform.parent = parent.transform;
		}else {
			GameObject cliff = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/cliff"), new Vector3(xpos, 0, zpos*20), Quaternion.Euler(new Vector3(0,(xpos<0 ? 130 : 230),0)));
            cliff.layer		= LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
			cliff.transform.localScale= new Vector3(20,10,20);
			cliff.transform.parent = parent.transform;
		}
	}

    /// <summary>
    /// 各マップパネルに対してタグを設定し「壁」と「穴」を作ります
    /// </summary>
    private void SetMapPanelTagAndCreateHoleCollisionAndWallPanel( ref List<GameObject> _panelList )
    {
        // isHole is set when a run of null panels starts, and holeDepth counts the nulls in that
        // run. Both reset when the next real panel closes the run.
        bool isHole = false;
        int holeDepth = 0;
        for ( int mapIndex=0; mapIndex<_panelList.Count; mapIndex++){
            // On the first null after a real panel, that panel, already tagged normal on its own
            // pass, is retagged as the jump-off panel. A null at index 0 or in a leading run never
            // starts a hole, and a run that reaches the end of the list is never closed, so
            // neither gets collision or walls.
            if ( mapIndex != 0 && _panelList[mapIndex] == null && _panelList[mapIndex-1] != null )
            {
                _panelList[mapIndex-1].tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_JUMP);
                isHole = true;
                holeDepth++;
            }
            else
            {
                if ( _panelList[mapIndex] != null )
                {
                    _panelList[mapIndex].tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_NORMAL);

                    if ( isHole == true )
                    {
                        isHole = false;

                        var defaultPanel             = (GameObject)Resources.Load("3DModels/panel");
                        GameObject panel;

                        //--------------------------------------
                        // 穴用の当たり判定パネルを作成
                        //--------------------------------------
                        var startPanel                  =  _panelList[mapIndex-holeDepth-1];
                        // Trace for [P0, P1, null, null, P4]: index 2 retags P1 and sets depth 1,
                        // and index 3 raises depth to 2. Index 4 closes the run with start =
                        // list[4-2-1] = P1 and end = P4.
                        var endPanel                    =  _panelList[mapIndex];

                        Vector3 goDirectorVector        = (endPanel.transform.position - startPanel.transform.position);
                        // Vector3.Angle is unsigned, so the sign is set by hand from which side is
                        // higher, letting the trigger's tilt follow the line from start to end.
                        float fAngle                    = Vector3.Angle( Vector3.forward, goDirectorVector );
                        if ( startPanel.transform.position.y < endPanel.transform.position.y ) {
                            fAngle     *= -1;
                        }
                        // The trigger sits at the midpoint between the two panel centres, 5 units
                        // lower. Its length of 2*holeDepth matches holeDepth missing panels at the
                        // normal panel length of 2. The renderer is removed, so only the collider
                        // remains.
                        panel           = (GameObject)GameObject.Instantiate( defaultPanel, endPanel.transform.position - goDirectorVector / 2, Quaternion.identity );
                        panel.name      = "HoleCollisionPanel";
                        panel.layer     = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
                        panel.transform.position = panel.transform.position - new Vector3( 0, 5f, 0 );
                        panel.transform.parent = endPanel.transform.parent;
                        panel.transform.localScale   = new Vector3( 40.0f,  2 * holeDepth, 1.0f );
                        panel.transform.localRotation= Quaternion.Euler( new Vector3(270+fAngle,0,0) );
                        panel.collider.isTrigger = true;
                        panel.tag                = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_HOLE);
                        GameObject.Destroy( panel.renderer );
                        holeDepth = 0;

                        //--------------------------------------
                        // 穴の手前にある壁を作成
                        //--------------------------------------
                        float yOffsetOfOutWall = Mathf.CeilToInt( startPanel.transform.localEulerAngles.y ) >= 180.0f
                            ? ( startPanel.transform.localEulerAngles.x > 270.0f ?  1.0f : 0.0f )
                            : ( startPanel.transform.localEulerAngles.x > 270.0f ? -1.0f : 0.0f );
                        // The offset is ±1 only when the start panel's read-back x angle exceeds
                        // 270, meaning a tilted panel, with the sign chosen by its read-back y. A
                        // flat panel gives 0, and the inner wall below uses the opposite signs.
                        panel           = (GameObject)GameObject.Instantiate( defaultPanel, startPanel.transform.position, Quaternion.identity );
                        panel.name      = "WallPanel";
                        panel.layer     = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
                        // Dropped 200 and moved 10 along z, half the panel spacing, so the wall
                        // stands at the far edge of startPanel, facing along z. It keeps its
                        // renderer.
                        panel.transform.position = panel.transform.position + new Vector3 ( 0, -200 + yOffsetOfOutWall,  10 );
                        panel.transform.parent = startPanel.transform.parent;
                        panel.transform.localScale   = new Vector3( 40, 40, 1 );
                        panel.transform.localRotation= Quaternion.Euler( new Vector3(0,0,0) );
                        panel.collider.isTrigger = true;
                        panel.tag                = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_WALL);

                        // Mirrors the outer wall: it is placed 10 back from endPanel's centre, at
                        // that panel's near edge, and turned 180° to face the gap. Background 1
                        // gets the snow texture; any other type, volcano included, gets the boss
                        // wall.
                        float yOffsetOfInnerWall = Mathf.CeilToInt( endPanel.transform.localEulerAngles.y ) >= 180.0f
                            ? ( endPanel.transform.localEulerAngles.x > 270.0f ? -1.0f : 0.0f )
                            : ( endPanel.transform.localEulerAngles.x > 270.0f ?  1.0f : 0.0f );
                        panel           = (GameObject)GameObject.Instantiate( defaultPanel, endPanel.transform.position, Quaternion.identity );
                        panel.name      = "WallPanel";
                        panel.layer     = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP);
                        panel.transform.position = panel.transform.position + new Vector3 ( 0, -200 + yOffsetOfInnerWall,  -10 );
                        panel.transform.parent = endPanel.transform.parent;
                        panel.transform.localScale   = new Vector3( 40, 40, 1 );
                        panel.transform.localRotation= Quaternion.Euler( new Vector3(0, 180, 0) );
                        var fieldType = SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType;
                        switch ( fieldType ) {
	                        case 1: // Snow
                                panel.transform.renderer.material.mainTexture = Resources.Load("3DModels/bg/snow/snow_boss_ground1") as Texture2D;
	                            break;
	                        default:
	                            panel.transform.renderer.material.mainTexture = Resources.Load("3DModels/bg/boss/boss_wall1") as Texture2D;
	                            break;
                        }
                        panel.transform.renderer.material.mainTextureScale = new Vector2(1,1);
                        panel.transform.renderer.material.mainTextureOffset = new Vector2(1,1);
                        panel.collider.isTrigger = true;
                        panel.tag                = ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_WALL);
                    }
                }
                if ( _panelList[mapIndex] == null && isHole )
                {
                    holeDepth ++;
                }
            }
        }
    }
}
