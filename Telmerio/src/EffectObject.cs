/*
 * Spawns positioned copies of effect prefabs chosen by EFFECT_TYPE, whose ordinal indexes
 * EffectList for the prefab path, starting rotation and frame count. Prefabs are loaded once into
 * LoadedPrefabs, and the first load of a path also fills that type's PoolEffects list with ten
 * inactive instances parked under a shared root object. Create hands out an inactive pooled
 * instance (or adds a new one), places it, resets its AutomaticActiveOFFComponent timer and
 * activates it. When that timer runs out, the object is deactivated and becomes reusable. The
 * public constructors instead build a one-off instance that an AutomaticDeleteComponent destroys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エフェクト
/// 従来エフェクト + パーティクル
/// </summary>
public class EffectObject {
	/// <summary>
	/// Shared parent for pooled and Create-placed effects, found by name or created on first need.
	/// Unity's overloaded == reports a destroyed object as null, so once this object is destroyed,
	/// the next lookup finds or rebuilds one.
	/// </summary>
	static GameObject EffectRootObject = null;
	/// <summary>
	/// The instantiated effect; set by every constructor and exposed through Effect.
	/// </summary>
	GameObject _Object = null;
	/// <summary>
	/// Set only by the private pooling constructor; it stays null for instances built with the
	/// public constructors.
	/// </summary>
	AutomaticActiveOFFComponent AutoOFFComp = null;

	/// <summary>
	/// エフェクトタイプ
	/// </summary>
	public enum EFFECT_TYPE {
		/// <summary>
		/// 被弾エフェクト
		/// </summary>
		HIT_00,
		HIT_01,
		HIT_DIRECT_00,
		/// <summary>
		/// 爆発エフェクト小
		/// </summary>
		EXPLOSION_SMALL,
		/// <summary>
		/// 爆発エフェクト大
		/// </summary>
		EXPLOSION_BIG,
		/// <summary>
		/// 自機撃破
		/// </summary>
		EXPLOSION_PLAYER,
		/// <summary>
		/// 煙
		/// </summary>
		SMOKE_00,
		SMOKE_01,
		SMOKE_02,
		/// <summary>
		/// ミスショット
		/// </summary>
		MISSSHOT_00,	//空気弾着弾
		MISSSHOT_01,	//空気弾拡散後
		/// <summary>
		/// 衝突
		/// </summary>
		COLLISION,
		/// <summary>
		/// ソニックブーム
		/// </summary>
		SONICBOOM,
		/// <summary>
		/// 砂埃
		/// </summary>
		DUST_SMALL,
		DUST_BIG,
		/// <summary>
		/// 速度上昇
		/// </summary>
		SPEEDUP,
		/// <summary>
		/// ミスト
		/// </summary>
		MIST,
		/// <summary>
		/// スコール
		/// </summary>
		SQUALL,
		/// <summary>
		/// ポイントアイテム
		/// </summary>
		ITEM_POINT,
		/// <summary>
		/// エナジーアイテム
		/// </summary>
		ITEM_ENERGY_00,
		/// <summary>
		/// エネルギー
		/// </summary>
		ENERGY_00,
		/// <summary>
		/// 爆発
		/// </summary>
		BOM_01,
		BOM_02,
		BOM_03,
		BOM_04,
		BOM_05,
		/// <summary>
		/// シールド
		/// </summary>
		SHIELD,
		/// <summary>
		/// 通常版 着弾モバイル
		/// </summary>
		N_EXPLOSION_NORMAL,
		/// <summary>
		/// 通常版 隕石砲着弾
		/// </summary>
		N_EXPLOSION_BIG_CONVERGE,
		/// <summary>
		/// 通常版 隕石砲爆発
		/// </summary>
		N_EXPLOSION_BIG_EXPLODE,
		/// <summary>
		/// 通常版 ミス着弾
		/// </summary>
		N_MISSHIT_GROUND,
		/// <summary>
		/// 通常版 爆発の後に出る
		/// </summary>
		N_EXPLOSION_AFTER,
		/// <summary>
		/// 通常版 床火
		/// </summary>
		N_GROUND_FIRE,
		/// <summary>
		/// 通常版 ウェーブ
		/// </summary>
		N_SHOCK,
		/// <summary>
		/// 通常版 ブースト
		/// </summary>
		N_BOOST,
		/// <summary>
		/// 通常版 特殊武器体当たり時のエフェクト
		/// </summary>
		N_COLLISION_ATTACK,
		/// <summary>
		/// 通常版 走りエフェクト
		/// </summary>
		N_RUNNING_EFFECT,
		/// <summary>
		/// 通常版 走りエフェクト_水の上
		/// </summary>
		N_RUNNING_EFFECT_WATER,
		/// <summary>
		/// 通常版 特殊武器チャージ中エフェクト
		/// </summary>
		N_SPECIAL_CHARGE,
		/// <summary>
		/// 通常版 特殊武器アクションエフェクト
		/// </summary>
		N_SPECIAL_ACTION,
		/// <summary>
		/// 通常版 (リアル)その他回復とブースト時のエフェクト　
		/// </summary>
		N_SPECIAL_STATUSUP_EFFECT,
		/// <summary>
		/// 通常版 (リアル)クリティカル時に出るパーティクルエフェクト
		/// </summary>
		N_SPECIAL_EFFECTUP_CHARGE,
		/// <summary>
		/// 通常版 ボスチャージ時エフェクト
		/// </summary>
		N_BOSS_SPECIAL_CHARGE,
		/// <summary>
		/// 通常版 ボス攻撃エフェクト_01
		/// </summary>
		N_BOSS_SPECIAL_ACTION_01,
		/// <summary>
		/// 通常版 ボス攻撃エフェクト_02
		/// </summary>
		N_BOSS_SPECIAL_ACTION_02,
		/// <summary>
		/// 通常版 バレットAチャージ
		/// </summary>
		N_BULLET_A_CHARGE,
		/// <summary>
		/// 通常版 バレットA爆発
		/// </summary>
		N_BULLET_A_BLAST,
		/// <summary>
		/// 通常版 バレットA被弾
		/// </summary>
		N_BULLET_A_HIT,
		/// <summary>
		/// 通常版 バレットBチャージ
		/// </summary>
		N_BULLET_B_CHARGE,
		/// <summary>
		/// 通常版 バレットB爆発
		/// </summary>
		N_BULLET_B_BLAST,
		/// <summary>
		/// 通常版 バレットB被弾
		/// </summary>
		N_BULLET_B_HIT,
		/// <summary>
		/// 通常版 バレットCチャージ
		/// </summary>
		N_BULLET_C_CHARGE,
		/// <summary>
		/// 通常版 バレットC爆発
		/// </summary>
		N_BULLET_C_BLAST,
		/// <summary>
		/// 通常版 バレットC被弾
		/// </summary>
		N_BULLET_C_HIT,
		/// <summary>
		/// 通常版 バレットEチャージ
		/// </summary>
		N_BULLET_E_CHARGE,
		/// <summary>
		/// 通常版 バレットE爆発
		/// </summary>
		N_BULLET_E_BLAST,
		/// <summary>
		/// 通常版 バレットE爆発後出現
		/// </summary>
		N_BULLET_E_BLAST2,
		/// <summary>
		/// 通常版 バレットE被弾
		/// </summary>
		N_BULLET_E_HIT,
		/// <summary>
		/// 通常版 バレットFチャージ
		/// </summary>
		N_BULLET_F_CHARGE,
		/// <summary>
		/// 通常版 バレットF爆発
		/// </summary>
		N_BULLET_F_BLAST,
		/// <summary>
		/// 通常版 直接攻撃Aアクション
		/// </summary>
		N_DIRECTEFFECT_A,
		/// <summary>
		/// 通常版 直接攻撃Bアクション
		/// </summary>
		N_DIRECTEFFECT_B,
		/// <summary>
		/// 通常版 直接攻撃Cアクション
		/// </summary>
		N_DIRECTEFFECT_C,
		/// <summary>
		/// 通常版 フィールド霧
		/// </summary>
		N_FIELD_FOG,
		/// <summary>
		/// 通常版 フィールド雨
		/// </summary>
		N_FIELD_RAIN,
		/// <summary>
		/// 通常版 フィールド雪
		/// </summary>
		N_FIELD_SNOW,
		/// <summary>
		/// 通常版 フィールドにあるたき火のエフェクト
		/// </summary>
		N_FIELD_FIRESPARKS,
		/// <summary>
		/// 通常版 アイテム出現
		/// </summary>
		N_ITEM_DROP,
		/// <summary>
		/// 通常版 アイテム取得
		/// </summary>
		N_ITEM_GET,
		/// <summary>
		/// 通常版 微回復
		/// </summary>
		N_HEAL_S,
		/// <summary>
		/// 通常版 高回復
		/// </summary>
		N_HEAL_L,
		/// <summary>
		/// 通常版 移動時の砂埃
		/// </summary>
		N_RUN_DUST,
		/// <summary>
		/// 通常版 移動時の砂埃 MAP1
		/// </summary>
		N_RUN_DUST_MAP1,
		/// <summary>
		/// 通常版 移動時の砂埃 MAP2
		/// </summary>
		N_RUN_DUST_MAP2,
		/// <summary>
		/// 通常版 移動時の砂埃 MAP3
		/// </summary>
		N_RUN_DUST_MAP3,
		/// <summary>
		/// 通常版 移動時の砂埃 MAP4
		/// </summary>
		N_RUN_DUST_MAP4,
		/// <summary>
		/// 通常版 マテリアル出現エフェクト
		/// </summary>
		N_MATERIAL,
		/// <summary>
		/// 通常版 (リアル)GC ログイン用エフェクト
		/// </summary>
		N_GC_LOGIN_EFFECT,
	}

	/// <summary>
	/// エフェクトデータ郡
	/// </summary>
	class EffectDatas {
		/// <summary>
		/// Path passed to Resources.Load and also used as the LoadedPrefabs key, so entries with
		/// the same path share one cached prefab.
		/// </summary>
		public string	Path		= string.Empty;
		/// <summary>
		/// Applied as localEulerAngles each time an instance is placed. For example, (-90,0,0)
		/// turns the prefab's forward (Z) axis to point up along Y.
		/// </summary>
		public Vector3	Euler		= Vector3.zero;
		/// <summary>
		/// Frame count handed to the auto-off timer (pooled instances) or the auto-delete timer
		/// (one-off instances). A value of 0 means the timer never fires, so the effect stays until
		/// turned off or removed some other way.
		/// </summary>
		public int		DeleteTime	= 0;
		
		/// <summary>
		/// EffectDatasのコンストラクタ
		/// </summary>
		/// <param name="_path">ファイル名</param>
		public EffectDatas(string _path , Vector3 _euler , int _deleteTime) {
			this.Path		= _path;
			this.Euler		= _euler;
			this.DeleteTime = _deleteTime;
		}
	}

	/// <summary>
	/// Pooled instances per type; an instance is free for reuse while its GameObject is inactive.
	/// Keyed by type rather than path, so types sharing a path keep separate pools.
	/// </summary>
	static Dictionary<EffectObject.EFFECT_TYPE,List<EffectObject>> PoolEffects = new Dictionary<EFFECT_TYPE , List<EffectObject>>();
	/// <summary>
	/// Indexed by (int)EFFECT_TYPE, so entry order must follow the enum's declaration order.
	/// Inserting or reordering a value on only one side shifts every later type onto the wrong
	/// prefab.
	/// </summary>
	static EffectDatas[] EffectList = new EffectDatas[] {
		new EffectDatas("Effects/JMO Assets/WarFX/_Effects/Explosions/WFX_ExplosiveSmoke Small 1",new Vector3(0,0,0),0),
		new EffectDatas("Effects/Ian's Explosion Pack/Prefabs/BasicExplosion 2",new Vector3(0,0,0),0),
		new EffectDatas("Effects/ExtremeFXvol1/FX/Impact_Fire 1",new Vector3(0,0,0),0),
		new EffectDatas("Effects/JMO Assets/WarFX/_Effects/Explosions/WFX_ExplosiveSmokeGround Small 3",new Vector3(0,0,0),0),
		new EffectDatas("Effects/JMO Assets/WarFX/_Effects/Explosions/WFX_Nuke",new Vector3(0,0,0),0),
		new EffectDatas("3DModels/Elementals/Prefabs/Fire/Big Bang Mobile",new Vector3(0,0,0),0),
		new EffectDatas("SMOKE_00",new Vector3(0,0,0),0),
		new EffectDatas("SMOKE_01",new Vector3(0,0,0),0),
		new EffectDatas("Effects/Fire FX/Prefabs/FireFX Flame HemiSphere01 +Sparks +Smoke +Ground 1 1",new Vector3(-90,0,0),0),
		new EffectDatas("MISSSHOT_00",new Vector3(0,0,0),0),
		new EffectDatas("MISSSHOT_01",new Vector3(0,0,0),0),
		new EffectDatas("Effects/JMO Assets/WarFX/_Effects (Mobile, Reduced Overdraw)/Explosions/WFXM_Explosion Small 2",new Vector3(0,0,0),0),
		new EffectDatas("SONICBOOM" , new Vector3(0,0,0),0),
		new EffectDatas("Effects/JMO Assets/WarFX/Bullet Impacts/WFX_BImpact SoftBody_new",new Vector3(-90,0,0),0),
		new EffectDatas("DUST_BIG" , new Vector3(0,0,0),0),
		new EffectDatas("Effects/FT_ImpactEffects_Vol01/_Prefab/HitWave 2", new Vector3( -90.0f , 0.0f , 0.0f ) , 0 ),
		new EffectDatas("MIST" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("SQUALL" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("ITEM_POINT" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Effects/Realistic Effects Pack/Prefabs/Buffs/GreenParticlesBuff_1" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("test/Realistic Effects Pack/Prefabs/Buffs/FireShield 1 1 1 1 1 1" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("BOM_01" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("BOM_02" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("BOM_03" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("BOM_04" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("BOM_05" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Effects/Realistic Effects Pack/Prefabs/Buffs/Mobile Without Distortion/newForceShieldMobile" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_00/effect_00" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_01/effect_01_00" , new Vector3(0,0,0) , 300 ),
		new EffectDatas("Prefabs/Effect/effect_23/effect_23" , new Vector3(-90,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_02/effect_02" , new Vector3(0,0,0) , 900 ),
		new EffectDatas("Prefabs/Effect/effect_03/effect_03" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_04/effect_04" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_05/effect_05" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_06/effect_06" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_10/effect_10b" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_07/effect_07" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_08/effect_08" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_09/effect_09" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_10/effect_10" , new Vector3(0,0,0) , 0 ),
    new EffectDatas("Prefabs/Effect/effect_Create/StatusUpEffect" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_Create/SPPoweUpRange" , new Vector3(0,0,0) , 0 ),

    
    new EffectDatas("Prefabs/Effect/effect_Create/BossSpecialChargeEffect" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_Create/BossSPUseEffect_01" , new Vector3(0,0,0) , 0 ),
    new EffectDatas("Prefabs/Effect/effect_Create/BossSPUseEffect_02" , new Vector3(0,0,0) , 0 ),

    
    new EffectDatas("Prefabs/Effect/effect_11/effect_11_00" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_11/effect_11_01" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_11/effect_11_02" , new Vector3(0,0,0) , 150 ),

		new EffectDatas("Prefabs/Effect/effect_12/effect_12_00" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_12/effect_12_01" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_12/effect_12_02" , new Vector3(0,0,0) , 150 ),

		new EffectDatas("Prefabs/Effect/effect_13/effect_13_01" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_13/effect_13_02" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_13/effect_13_03" , new Vector3(0,0,0) , 150 ),

		new EffectDatas("Prefabs/Effect/effect_12/effect_12_00" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_12/effect_12_01" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_12/effect_12_01" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_12/effect_12_02" , new Vector3(0,0,0) , 150 ),

		new EffectDatas("Prefabs/Effect/effect_15/effect_15_01" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_15/effect_15_02" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_16/effect_16" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_17/effect_17" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_18/effect_18" , new Vector3(0,0,0) , 150 ),
		new EffectDatas("Prefabs/Effect/effect_19/effect_19" , new Vector3(0,90,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_20/effect_20" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_21/effect_21" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_22/effect_22" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_Create/ItemDropEffect"	, new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_Create/ItemGetEffect"	, new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_Create/HealEffect_S"	, new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_Create/HealEffect_L"	, new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_07/effect_07" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_07/effect_07_map1" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_07/effect_07_map1" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_07/effect_07_map1" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_07/effect_07_map1" , new Vector3(0,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_35/effect_35" , new Vector3(-90,0,0) , 0 ),
		new EffectDatas("Prefabs/Effect/effect_33/effect_33" , new Vector3(0,0,0) , 0 ),
	};

	/// <summary>
	/// 登録されているパーティクル郡
	/// </summary>
	static Dictionary<string,GameObject> LoadedPrefabs = new Dictionary<string,GameObject>();

	/// <summary>
	/// プールにエフェクトを追加
	/// </summary>
	/// <param name="_type">エフェクトタイプ</param>
	static EffectObject addPoolEffect(EffectObject.EFFECT_TYPE _type , string _resourcePath , int _autoOffTime) {
		// Building the object may call LoadResource when the path is not cached yet, which pools
		// ten instances of this type before this one is appended.
		EffectObject createEffectObj = new EffectObject( _type , _resourcePath , _autoOffTime );
		// Starts inactive so getPoolEffectObject treats it as free until Create activates it.
		createEffectObj.Effect.SetActive(false);

		// The cached root is reused while it exists. Otherwise a scene object named
		// EffectRootObject is looked up, and an empty one with that name is created only if none
		// is found.
		if( EffectRootObject == null ) {
			var gameObj = GameObject.Find("EffectRootObject");
			EffectRootObject = gameObj;
			if(  EffectRootObject == null ) {
				EffectRootObject = new GameObject();
				EffectRootObject.name = "EffectRootObject";
			}
		}
		// Keeps pooled objects grouped under the root instead of at the scene top level.
		createEffectObj.Effect.transform.parent = EffectRootObject.transform;

		// The list is created on the type's first pooled instance; both branches append the new
		// instance and return it.
		if( PoolEffects.ContainsKey(_type) ) {
			PoolEffects[ _type ].Add(createEffectObj);
			return createEffectObj;
		}
		else {
			PoolEffects.Add( _type , new List<EffectObject>( ) );
			PoolEffects[ _type ].Add(createEffectObj);
			return createEffectObj;
		}
	}

	/// <summary>
	/// プールにあるものから取得
	/// </summary>
	/// <param name="_type">エフェクトタイプ</param>
	/// <returns>再利用可能オブジェクト</returns>
	static EffectObject getPoolEffectObject(EffectObject.EFFECT_TYPE _type) {
		// Linear scan that returns the first inactive instance in insertion order. It returns null
		// when the type has no list yet or every instance is active, and Create then grows the
		// pool by one.
		if( PoolEffects.ContainsKey(_type) ) {
			var poolEffectList = PoolEffects[ _type ];
			foreach( var effect in poolEffectList ) {
				if(effect.Effect.activeSelf == false) {
					return effect;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// プールの初期化
	/// </summary>
	public static void ClearPool() {
		// Only the type-to-list map is emptied. The GameObjects remain in the scene under the
		// root, and LoadedPrefabs keeps its entries, so the next Create for an already loaded type
		// builds just one instance with no ten-instance prefill.
		PoolEffects.Clear();
	}
	

	private EffectObject( EFFECT_TYPE _type , string _resourcePath ,int _autoOffTime ) {
		// Uses the cached prefab when the path is loaded. Otherwise, LoadResource caches the path
		// before building its ten pool instances, so their nested constructor calls take the
		// cached branch instead of loading again, and it returns the prefab.
		this._Object = Object.Instantiate(
				(LoadedPrefabs.ContainsKey(_resourcePath)?LoadedPrefabs[_resourcePath] : LoadResource( _type ))
			) as GameObject;

		// Each time the instance is activated, the component deactivates it _autoOffTime frames
		// later, returning it to the pool; a value of 0 keeps it active until turned off
		// elsewhere.
		this.AutoOFFComp = AutomaticActiveOFFComponent.addAutomaticActiveOFFComponent( this._Object , _autoOffTime );

		PauseControllBehaviour.addPauseControllBehaviour( this._Object );
		
		//パーティクルなどのレンダラの条件を設定
		var particles = new List<ParticleSystem>();
		CmnSystem.getTypeComponentFromAllChildAndObject( this._Object.gameObject , ref particles );
		// Every ParticleSystem gathered here is drawn on the "Particle" sorting layer, with shadow
		// casting, shadow receiving and light probes turned off.
		foreach( var particle in particles ) {
			particle.renderer.sortingLayerName	= "Particle";
			particle.renderer.castShadows		= false;
			particle.renderer.receiveShadows	= false;
			particle.renderer.useLightProbes	= false;
		}
	}

	/// <summary>
	/// EffectObjectのコンストラクタ
	/// </summary>
	/// <param name="_type">エフェクトタイプ</param>
	/// <param name="_position">発生座標</param>
	public EffectObject( EFFECT_TYPE _type , GameObject _parent , Vector3 _position ) : this( _type , _parent , _position , null , 0.0f ) {
	}

	/// <summary>
	/// EffectObjectのコンストラクタ
	/// </summary>
	/// <param name="_type">エフェクトタイプ</param>
	/// <param name="_position">発生座標</param>
	/// <param name="_randomRange">ランダムにずらす幅</param>
	public EffectObject( EFFECT_TYPE _type , GameObject _parent , Vector3 _position , float _randomRange  ) : this( _type , _parent , _position , null , _randomRange ) {
	}
	
	/// <summary>
	/// EffectObjectのコンストラクタ
	/// </summary>
	/// <param name="_type">エフェクトタイプ</param>
	/// <param name="_position">発生座標</param>
	/// <param name="_deleteDelegate">削除デリゲート</param>
	public EffectObject( EFFECT_TYPE _type , GameObject _parent , Vector3 _position , System.Action _deleteDelegate , float _randomRange = 0.0f ) {
		// Unlike Create, this builds a fresh, unpooled instance on every call; the enum ordinal
		// picks the EffectList entry.
		var LoadData = EffectList[ (int)_type ];
		// If the path is not cached, the LoadResource call here also fills this type's pool with
		// ten inactive instances as a side effect.
		this._Object = Object.Instantiate(
				(LoadedPrefabs.ContainsKey(LoadData.Path)?LoadedPrefabs[LoadData.Path] : LoadResource( _type ))
			) as GameObject;
		// With a parent, the object moves with it and is destroyed along with it; without one, it
		// stays at the scene root.
		if( _parent != null )
			this._Object.transform.parent = _parent.transform;

		// Rotation is set relative to the parent, while the position below is in world space.
		this._Object.transform.localEulerAngles = LoadData.Euler;
		// Each axis gets its own offset from Random.Range(-r, r). For example, r = 0.5 places the
		// effect anywhere in a 1×1×1 cube centred on _position, and r = 0 adds nothing.
		this._Object.transform.position = _position + new Vector3( Random.Range( -_randomRange , _randomRange ) , Random.Range( -_randomRange , _randomRange ) , Random.Range( -_randomRange , _randomRange ) );
		
		// Destroys the GameObject DeleteTime frames later, calling _deleteDelegate just before the
		// Destroy call. With DeleteTime 0 it is never destroyed automatically.
		var DeleteComp = AutomaticDeleteComponent.addAutomaticDeleteComponent( this._Object , LoadData.DeleteTime );
		if( _deleteDelegate != null ) {
			DeleteComp.setDeleteDelegate( _deleteDelegate );
		}
		PauseControllBehaviour.addPauseControllBehaviour( this._Object );
		
		//パーティクルなどのレンダラの条件を設定
		var particles = new List<ParticleSystem>();
		CmnSystem.getTypeComponentFromAllChildAndObject( this._Object.gameObject , ref particles );
		// The same renderer settings as the pooled constructor, applied to this one-off instance.
		foreach( var particle in particles ) {
			particle.renderer.sortingLayerName	= "Particle";
			particle.renderer.castShadows		= false;
			particle.renderer.receiveShadows	= false;
			particle.renderer.useLightProbes	= false;
		}
	}

	/// <summary>
	/// エフェクト本体
	/// </summary>
	public GameObject Effect {
		get {
			return this._Object;		
		}
	}

	/// <summary>
	/// 管理されたエフェクト本体
	/// </summary>
	public AutomaticActiveOFFComponent AutoActiveOFFComponent {
		// Null for instances made by the public constructors.
		get {
			return this.AutoOFFComp;
		}
	}

	/// <summary>
	/// リソースデータのロード
	/// </summary>
	/// <param name="_loadTarget">ロードする対象</param>
	public static GameObject LoadResource( EFFECT_TYPE _loadTarget ) {
		// Returns null when the path is already cached, so callers check LoadedPrefabs first. As a
		// result, a second type sharing a cached path never reaches the prefill below, and its
		// pool grows only by one instance per Create that finds no free one.
		if( LoadedPrefabs.ContainsKey( EffectList[ (int)_loadTarget ].Path ) ) {
			return null;
		}
		// Caching before the loop is required: each pooled instance's constructor checks
		// LoadedPrefabs and would otherwise call back into LoadResource.
		LoadedPrefabs.Add( EffectList[ (int)_loadTarget ].Path , Resources.Load( EffectList[ (int)_loadTarget ].Path ) as GameObject );
		
		//有効エフェクトを10個プールに格納(ロード時にのみ生成)
		var Data = EffectList[ (int)_loadTarget ];
		
		// Ten inactive instances per first load. When Create triggered the load, addPoolEffect
		// then appends its own instance, so that type's pool starts at eleven; a load triggered by
		// a public constructor leaves ten.
		const int PoolNum = 10;
		for ( int i = 0; i < PoolNum; i++) {
			var Effect = EffectObject.addPoolEffect( _loadTarget , Data.Path , Data.DeleteTime );
			Effect.Effect.SetActive(false);
		}
		
		return LoadedPrefabs[ EffectList[ (int)_loadTarget ].Path ];
	}
	
	/// <summary>
	/// リソースデータのアンロード
	/// </summary>
	/// <param name="_unLoadResource">アンロードする対象</param>
	public static void unLoadResource( EFFECT_TYPE _unLoadResource ) {
		// An uncached path is a no-op.
		if( !LoadedPrefabs.ContainsKey( EffectList[ (int)_unLoadResource ].Path ) ) {
			return;
		}
		// Removes only the cached prefab. Pooled instances stay in PoolEffects and remain
		// reusable, and a later load of the path adds ten more instances to the same pool.
		LoadedPrefabs.Remove( EffectList[ (int)_unLoadResource ].Path );
	}
	
	/// <summary>
	/// エフェクト発生メソッド
	/// </summary>
	/// <param name="_type">エフェクトタイプ</param>
	/// <param name="_position">発生座標</param>
	/// <param name="_deleteDelegate">削除デリゲート</param>
	public static EffectObject Create( EFFECT_TYPE _type , Vector3 _position , System.Action _deleteDelegate = null , float _randomRange = 0.0f ) {
		// The first call for a type loads the prefab through addPoolEffect, leaving eleven pooled
		// instances with the returned one active. Later calls reuse the first inactive instance,
		// or add one when all are in use.
		var EffectData = EffectList[ (int)_type ];

		var effectObj = getPoolEffectObject( _type );
		if( effectObj == null ) {
			effectObj = addPoolEffect( _type , EffectData.Path , EffectData.DeleteTime );
		}

		//親の削除に巻き込まれないように汎用エフェクトオブジェクトをもたせる
		if( EffectRootObject == null ) {
			var gameObj = GameObject.Find("EffectRootObject");
			EffectRootObject = gameObj;
			if(  EffectRootObject == null ) {
				EffectRootObject = new GameObject();
				EffectRootObject.name = "EffectRootObject";
			}
		}

		// Reparenting on every call puts a reused instance back under the root even if it was
		// moved elsewhere through Effect.
		effectObj.Effect.transform.parent = EffectRootObject.transform;
		effectObj.Effect.transform.localEulerAngles = EffectData.Euler;
		// World position with the same per-axis random offset used by the public constructor.
		effectObj.Effect.transform.position = _position + new Vector3( Random.Range( -_randomRange , _randomRange ) , Random.Range( -_randomRange , _randomRange ) , Random.Range( -_randomRange , _randomRange ) );
		// The delegate is combined with any already registered on this reused instance's
		// component; passing null leaves the registrations unchanged.
		effectObj.AutoOFFComp.setOffDelegate( _deleteDelegate );
		// Restores the full DeleteTime countdown, since a reused instance's timer was left at 0
		// when it was turned off.
		effectObj.AutoOFFComp.ResetTimer();
		// Activation marks the instance as in use, so getPoolEffectObject skips it, and its timer
		// starts counting because Update runs only on active objects.
		effectObj.Effect.SetActive( true );
		return effectObj;
	}
	
	/// <summary>
	/// このオブジェクトに使用されているパーティクルをデータをセットする
	/// </summary>
	/// <param name="_size">サイズ倍率</param>
	/// <param name="_speed">速度倍率</param>
	/// <param name="_rotation">回転速度</param>
	/// <param name="_delay">開始遅延</param>
	/// <param name="_life">持続時間</param>
	public void SettingEffectDatasRate( float _size = 1.0f , float _speed = 1.0f , float _rotation = 1.0f , float _delay = 1.0f , float _life = 1.0f ) {
		// Multiplies, rather than sets, the start values of every particle system. Repeated calls
		// on the same reused instance therefore compound: two calls with _size 2 leave startSize
		// at four times the prefab's value. Defaults of 1 leave a value unchanged.
		var particles = new List<ParticleSystem>();
		CmnSystem.getTypeComponentFromAllChildAndObject( this._Object , ref particles );
		foreach( var particle in particles ) {
			particle.startSize			*= _size;
			particle.startSpeed			*= _speed;
			particle.startRotation		*= _rotation;
			particle.startDelay			*= _delay;
			particle.startLifetime		*= _life;
		}
	}
	
	/// <summary>
	/// このオブジェクトに使用されているパーティクルのカラーをセットする
	/// </summary>
	/// <param name="_color">カラー</param>
	public void SettingEffectColor( Color _color ) {
		var particles = new List<ParticleSystem>();
		CmnSystem.getTypeComponentFromAllChildAndObject( this._Object , ref particles );
		foreach( var particle in particles ) {
			// Overwrites startColor on every particle system, so it does not compound. A reused
			// pooled instance still keeps this colour on its next Create.
			particle.startColor			= _color;
		}
	}
	
	/// <summary>
	/// リセットデリゲート受け取り
	/// </summary>
	/// <param name="_delegate">受け取るデリゲート</param>
	public void setDeleteDelegate( System.Action _delegate ) {
		// Requires an instance from Create: AutoOFFComp is null for objects built by the public
		// constructors.
		this.AutoOFFComp.setOffDelegate( _delegate );
	}
	
	/// <summary>
	/// デリゲートを外す
	/// </summary>
	/// <param name="_delegate">受け取るデリゲート</param>
	public void unsetDeleteDelegate( System.Action _delegate ) {
		// Removes one matching registration added through setDeleteDelegate or Create.
		this.AutoOFFComp.unsetOffDelegate( _delegate );
	}
}
