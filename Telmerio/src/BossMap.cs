/*
 * Builds the boss stage map under the scene's "Map" object and keeps what it needs for later
 * frames. CreateMap instantiates a floor made of two cylinders and measures the playable ring by
 * casting downward rays at points stepped outward along x. It then loads the field prefab and text
 * settings for the map type and applies their fog, ambient and light values. It also adds a dummy
 * floor and an empty root for field effects. Update depends on CreateMap having run, because it
 * moves the effects root that CreateMap creates.
 */
using UnityEngine;

/// <summary>
/// Map制御
/// </summary>
public class BossMap
{
	//-- 定数 ---------------------------------------------
	//-- メンバ定義 ---------------------------------------
	//-- メンバ変数 ---------------------------------------
		private string MapFloorResource  		= "Prefabs/Field/BossFloor";

		private float _inCircleRadius  				= 0;	// フィールド内側の円の半径
		private float _outCircleRadius 				= 0;	// フィールド外側の円の半径

		private int FieldType;

		private GameObject 	MapObject						= null;
		private GameObject 	FieldObject						= null;
		private Light 		MapLight						= null;
		private Light 		FieldLight						= null;
		
		/// <summary>
		/// Material whose main texture Update scrolls; it stays null when the settings name no
		/// animated object, and Update then skips the scroll.
		/// </summary>
		private Material	AnimationMaterial			= null;
		
		private GameObject	FieldEffectsObjectsRoot = null;
	//-- プロパティ ---------------------------------------
		public float inCircleRadius  { get { return _inCircleRadius;  } }
		public float outCircleRadius { get { return _outCircleRadius; } }
	//-- パブリックメソッド -------------------------------
		/// <summary>
		/// マップ生成
		/// </summary>
		public void CreateMap( int _mapType, Vector3 _inCircleScale, Vector3 _outCircleScale, bool isJointScene = false)
		{
			GameObject MapFloorObject = Resources.Load(MapFloorResource) as GameObject;;
			GameObject MapFloor;
			MapFloor = Object.Instantiate(MapFloorObject) as GameObject;

			GameObject MapFolder = GameObject.Find("Map").gameObject;

			// pCylinder1 is treated as the inner disc and pCylinder2 as the outer ring; the
			// raycast loop below tells them apart only by these names.
			GameObject inCircle  = MapFloor.transform.FindChild("pCylinder1").gameObject;
			GameObject outCircle = MapFloor.transform.FindChild("pCylinder2").gameObject;
			
			inCircle.layer  = LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.MAP );
			outCircle.layer = LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.MAP );
			
			MapFloor.transform.parent = MapFolder.transform;
			MapFloor.transform.position = new Vector3(0.0f, 1.0f, 0.0f);
			// Mesh colliders let the downward rays below hit the floor, and the MAP layer set
			// above is the one the loop masks to.
			inCircle.AddComponent<MeshCollider>();
			outCircle.AddComponent<MeshCollider>();

			inCircle.transform.localScale  = _inCircleScale;
			outCircle.transform.localScale = _outCircleScale;
			
			// 判定用円-----------------------------------
				float inCircleRadiusTemp   = 0;
				float outCircleRadiusTemp  = 0;

				// The first ray has no mask or distance limit; if it hits nothing at the origin,
				// the loop never runs and the radii come out as 1 and -1.
				Vector3 m_kStartPoint = new Vector3(0, 10, 0);
				RaycastHit hit;
				Physics.Raycast(m_kStartPoint, Vector3.down, out hit);

			// Steps right 0.1 at a time until a masked ray misses the floor. inCircleRadiusTemp
			// takes the first x whose ray lands on pCylinder2, just past the inner disc.
			// outCircleRadiusTemp takes the first x whose ray misses or hits a non-cylinder
			// object. Zero works as the unset marker because x is already at least 0.1 inside the
			// loop.
			while( hit.collider != null )
			{
					m_kStartPoint += new Vector3(0.1f, 0, 0);

					Physics.Raycast(m_kStartPoint, Vector3.down, out hit, 100, 1 << LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.MAP ));
					if( hit.collider != null
					 && inCircleRadiusTemp == 0
					 && hit.collider.gameObject.name.IndexOf("pCylinder2") != -1	)
							inCircleRadiusTemp = m_kStartPoint.x;
					
						if( outCircleRadiusTemp == 0)
							if( hit.collider == null
							||	hit.collider.gameObject.name.IndexOf("pCylinder") == -1	)
								outCircleRadiusTemp = m_kStartPoint.x;
			}
			
			// Pulls both bounds one unit into the ring. If the outer ring is first hit at about
			// 5.0 and the first miss is at about 12.0, the radii become about 6.0 and 11.0.
			_inCircleRadius  = inCircleRadiusTemp    + 1.0f;
			_outCircleRadius = outCircleRadiusTemp   - 1.0f;
			// --------------------------------------------

			// ResourceFolder出のデータにアクセス.-----------------------------------------
				GameObject FieldAssetBundle        = SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource ( "Field/FieldAsset_"  + _mapType.ToString(), true ) as GameObject;
			// ----------------------------------------------------------------------------
			
			for( int i = 0; i < FieldAssetBundle.transform.childCount; ++i ) {
				CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ CheckLog ] FieldAssetBundleInObject : " + FieldAssetBundle.transform.GetChild(i).name);
			}

				TextAsset  FieldSettingBundle      = SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource ( "Field/FieldSetting_"+ _mapType.ToString(), true ) as TextAsset;

			MapSettingData mapSetting = new MapSettingData( FieldSettingBundle );
				FieldType = (int)mapSetting.FieldType;

			// ライトの参照
			MapLight       = ( isJointScene == false ) ? GameObject.Find("Map/light").GetComponent<Light>() : GameObject.Find("Map/Directional light").GetComponent<Light>();

			// マップ生成
			FieldObject = Object.Instantiate( FieldAssetBundle.transform.FindChild( "BossField" ).gameObject ) as GameObject;
			
			// 霧のパラメータを設定.
			RenderSettings.fog 					 =  mapSetting.Boss_FieldFogUse;
			RenderSettings.fogColor 			 =	mapSetting.Boss_FogColor;
			// Linear fog uses only the start and end distances, so this density value has no
			// visible effect.
			RenderSettings.fogDensity 			 = 	1.0f;
			RenderSettings.fogMode 				 = 	FogMode.Linear;
			RenderSettings.fogStartDistance 	 =  mapSetting.Boss_FieldFogRange[ 0 ];
			RenderSettings.fogEndDistance 		 =  mapSetting.Boss_FieldFogRange[ 1 ];

			// 環境光のパラメータを設定
			RenderSettings.ambientLight 		 =  mapSetting.Boss_AmbientColor;

			FieldObject.transform.parent = MapFolder.transform;
			Vector3 pos = FieldObject.transform.localPosition;
			pos.x = 100f;
			FieldObject.transform.localPosition = pos;

			//ライトのパラメータを設定.
			MapLight.color 		     = 	  	 mapSetting.Boss_FieldLightColor;
			MapLight.intensity 		 = 		 mapSetting.Boss_FieldLightIntensity;
			MapLight.shadows 		 = 		 LightShadows.Hard;
			MapLight.shadowStrength  =       0.64f ;
			MapLight.shadowBias		 =       2.0f ;
			

			if( string.IsNullOrEmpty( mapSetting.Boss_AnimationMaterialObjectName ) == false ) {
				// sharedMaterial is the asset shared by every renderer that uses it, so the scroll
				// in Update moves all of them rather than a per-object copy.
				AnimationMaterial = FieldObject.transform.FindChild( mapSetting.Boss_AnimationMaterialObjectName ).renderer.sharedMaterial;
			}

			// ダミー用マップ生成
			GameObject floorDummy_inCircle = Object.Instantiate(outCircle) as GameObject;
			// Copies the outer ring, along with the MeshCollider added to it above, and places the
			// copy one unit below it at scale 20 under the same floor object.
			floorDummy_inCircle.name = "DummyFloor";
			floorDummy_inCircle.transform.parent      = outCircle.transform.parent;
			floorDummy_inCircle.transform.position   = outCircle.transform.position + new Vector3( 0,-1,0 );
			floorDummy_inCircle.transform.localEulerAngles = Vector3.zero;
			floorDummy_inCircle.transform.localScale = new Vector3( 20, 20, 20 );
			
			// フィールドエフェクト用ルート生成
			FieldEffectsObjectsRoot = new GameObject();
			FieldEffectsObjectsRoot.name = "FieldEffectsObjectsRoot";
			FieldEffectsObjectsRoot.transform.parent = MapFolder.transform;
			FieldEffectsObjectsRoot.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			FieldEffectsObjectsRoot.transform.localScale = Vector3.one;
			
			// マップモバイルレンダラー設定
			CmnSystem.MobileRendererSetting( FieldObject );
			CmnSystem.MobileRendererSetting( floorDummy_inCircle );
		}
		/// <summary>
		/// エフェクト用スクロール処理
		/// </summary>
		public void Update( PlayerCharacterBase _player)
		{
			if( AnimationMaterial != null ) {
				// Adds 0.01 to the U offset on each call, so the scroll speed depends on how often
				// Update is called.
				AnimationMaterial.SetTextureOffset( "_MainTex", AnimationMaterial.mainTextureOffset + new Vector2( 0.01f, 0f ) );
			}

			// Effects parented to this root follow the player's position on each call.
			FieldEffectsObjectsRoot.transform.position = _player.CharacterTransform.position;
		}
}
