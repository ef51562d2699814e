/*
 * Turns a spawned character into an enemy: the constructor puts the model and its child colliders
 * and renderers on the enemy layer, hooks hit listeners onto colliders whose names contain
 * "Collision_", records the highest collider for gauge placement, and attaches an HP gauge under
 * the shared GUI root. SetEnemyType must run after construction to create the AI and to choose
 * layer, tag, facing and TelmerioType from the enum name. Hits arrive through the whole-body
 * handlers or through the per-part handlers, which pass a level code (0 normal, 1 soft, 2 hard)
 * that selects a damage rate. Each hit handler calls Damage, then the optional
 * EnemyDamageDelegate, then AIDeadAction once LifePoint is 0 or below. Per-frame callers drive the
 * AI update, DisplayHPGauge and, for bosses, ExploadBossEnemy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 敵キャラクタークラス
/// </summary>
public class EnemyCharactor : Charactor
{
    //ダメージを与えた時に呼び出されるデリゲート
    private System.Action<Charactor, int> EnemyDamageDelegate;
	
	//各オブジェクトの衝突レベルでのダメージ倍率(標準:1.0f)
	private float CollisionNormal_DamageRate = 1.0f;
	/// <summary>
	/// Set together with the normal rate by SetCollisionDamageRate; only the per-part handlers read
	/// these three rates, so the whole-body handlers ignore them.
	/// </summary>
	private float CollisionSoft_DamageRate = 1.0f;
	private float CollisionHard_DamageRate = 1.0f;
	
	
#region field
	/// <summary>
	/// Holds its default enum value until SetEnemyType assigns it, which is why the constructor's
	/// gauge check sees the default.
	/// </summary>
	private ENEMYAI _AIType;
	/// <summary>
	/// Null until SetEnemyType runs; the update, the weapon check and the hit handlers all
	/// dereference it, so those paths assume SetEnemyType was called first.
	/// </summary>
	private EnemyAIBase _AI;
	/// <summary>
	/// Backing value for Active; the setter keeps it matched with the GameObject's own active
	/// state.
	/// </summary>
	private bool _active;
	
	//ガーディアン軍団所属の敵の場合はtrue(撃墜マーク取得判定で使用する)
	protected bool isGuardian;
	
	/// <summary>
	/// Height of the highest collider's object above the character root, measured once in the
	/// constructor and added to the root's y by DisplayHPGauge.
	/// </summary>
	private float _topObjectOfs;
	/// <summary>
	/// The collider whose object has the largest world y among all colliders found in the
	/// constructor.
	/// </summary>
	private Collider _topObjectCollider;
	/// <summary>
	/// -1 means the height has not been measured yet; while it stays -1 the value is still added in
	/// DisplayHPGauge, so the gauge anchor sits one unit lower.
	/// </summary>
	private float _colliderSize = -1.0f;
	
	/// <summary>
	/// Gauge component taken from the first child of the instantiated prefab; it stays null when
	/// the prefab or component is missing or when the constructor returned early, and
	/// DisplayHPGauge then does nothing.
	/// </summary>
	private FieldEnemyHpGauge _lifegauge;
	
	//ボス爆発用のフレーム数(ボス専用)
	private int BossExploadFrame = 180;
#endregion


#region property
	/// <summary>
	/// 敵タイプ
	/// </summary>
	public ENEMYAI AIType
	{
		get
		{
			return this._AIType;
		}
	}
	
	/// <summary>
	/// AI
	/// </summary>
	public EnemyAIBase AI
	{
		get
		{
			return this._AI;
		}
	}
	
	/// <summary>
	/// アクティブフラグ
	/// false時はアップデート無視なのでAI含め何も動作しない
	/// </summary>
    public bool Active
    {
        get
        {
            return this._active;
        }
        set
        {
            this._active = value;
            // Setting false also deactivates the GameObject, so its colliders and renderers stop
            // working in the scene, not only this class's update.
            this.GetGameObject().SetActive(this._active);
        }
    }
	
	/// <summary>
	/// スコア.
	/// </summary>
	public int Score{ get; set; }
#endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="name">名称</param>
    /// <param name="charaname">キャラクター名称</param>
    /// <param name="point">初期位置</param>
    public EnemyCharactor(
        int id, 
        string name, 
        string charaname,
        string parent,
        Vector3 point,
        int score,
        int isMultiPlay = 0) : base(id, name, charaname, parent, point, false, isMultiPlay)
    {
#region works
		// オブジェクトが生成されていない場合は生成を中止
		if(this.GetGameObject() == null)
		{
			// If the base class produced no object, all the setup below is skipped, leaving Active
			// unset, no top collider and no gauge.
			return;
		}
		
		// The enemy starts dormant; with _active false the update and weapon check return before
		// touching the AI, which does not exist yet.
		this.Active = false;
		this.Score = score;
		
		// 装備している武器を射程距離の短い順にしておく
		this.getWeaponList().Sort((a, b) => Mathf.FloorToInt(a.Range - b.Range));

        // オブジェクト名称変更
        this.GetGameObject().name = "EnemyObject";

        // レイヤー変更
        int layerMask = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT);
        this.GetGameObject().layer = layerMask;

        // 自分のオブジェクト下階層にあるコライダーを取得
        List<Collider> colliders = new List<Collider>();
        // Fills the list with Collider components found on the object itself and on all of its
        // children.
        CmnSystem.getTypeComponentFromAllChildAndObject(this.GetGameObject(), ref colliders);
        // Becomes true as soon as one collider name contains "Collision_", and then controls
        // whether the root listener's handlers are removed after the loop.
        bool isNonPartsColliderObject = false;
        // Running maximum of collider y; its start value does not matter because the first
        // collider is taken unconditionally while _topObjectCollider is still null.
        float topPosY = 0.0f;
        foreach (Collider col in colliders)
        {
            // レイヤー変更
            col.gameObject.layer = layerMask;

            // オブジェクト名称にCollision_が含まれている場合、CollisionEventListenerをヒットイベント登録
            if (col.gameObject.name.IndexOf("Collision_") != -1)
            {
                isNonPartsColliderObject = true;
                
                // Names are matched by substring, so a name containing more than one of Normal,
                // Soft and Hard gets one listener per match; here every match registers the same
                // whole-body handlers, with no damage rate applied.
                if(col.gameObject.name.IndexOf("Normal") != -1)
                {
                    CollisionEventListenerCharacter eventListener = col.gameObject.AddComponent<CollisionEventListenerCharacter>();
                    eventListener.setCollisionDelegate(CollisionEvent_Enter, null, null);
                    eventListener.setTriggerDelegate(TriggerEvent_Enter, null, null);
                    eventListener.CollisionCharacter = this;
                }
                
                if(col.gameObject.name.IndexOf("Soft") != -1)
                {
                    CollisionEventListenerCharacter eventListener = col.gameObject.AddComponent<CollisionEventListenerCharacter>();
                    eventListener.setCollisionDelegate(CollisionEvent_Enter, null, null);
                    eventListener.setTriggerDelegate(TriggerEvent_Enter, null, null);
                    eventListener.CollisionCharacter = this;
                }
                
                if(col.gameObject.name.IndexOf("Hard") != -1)
                {
                    CollisionEventListenerCharacter eventListener = col.gameObject.AddComponent<CollisionEventListenerCharacter>();
                    eventListener.setCollisionDelegate(CollisionEvent_Enter, null, null);
                    eventListener.setTriggerDelegate(TriggerEvent_Enter, null, null);
                    eventListener.CollisionCharacter = this;
                }
            }


            // 今のコライダーのY座標が現在の最大以下だった場合は飛ばす
            if (this._topObjectCollider != null)
            {
                // Strict comparison, so on equal heights the earlier collider is kept; for
                // colliders at y 2, 5 and 5 the first one at 5 wins.
                if (!(topPosY < col.gameObject.transform.position.y))
                {
                  continue;
                }
            }

            // トップコライダー、コライダーのトップ座標を保持
            this._topObjectCollider = col;
            topPosY = col.gameObject.transform.position.y;
        }
        
        //オブジェクトが取り付けられている位置からトップコライダーまでの高さを取る
        this._topObjectOfs = this._topObjectCollider.gameObject.transform.position.y - this.GetGameObject().transform.position.y;
        
        //パーツ別コライダーがある場合は本体のイベントを解除
		if(isNonPartsColliderObject)
		{
		    // CollisionEventListenerCharacter以下イベントの削除
		    this.CollisionEventListener.unsetCollisionDelegate(CollisionEvent_Enter,CollisionEvent_Exit, CollisionEvent_Stay);
            // With named part colliders present, the root's listener no longer forwards hits, so
            // hits reach this class through the child listeners registered above.
            this.CollisionEventListener.unsetTriggerDelegate(TriggerEvent_Enter, TriggerEvent_Exit, TriggerEvent_Stay);
		}
        
        // 子オブジェクトのRendererを全て取得してレイヤー変更
        List<Renderer> renderers = new List<Renderer>();
        // Renderers are moved to the enemy layer as well, so child objects without colliders still
        // match the enemy layer.
        CmnSystem.getTypeComponentFromAllChildAndObject(this.GetGameObject(), ref renderers);
        foreach (Renderer rend in renderers)
        {
            // レイヤー変更
            rend.gameObject.layer = layerMask;
        }
        
        // AIType is still its default here because SetEnemyType runs after the constructor, so
        // every enemy gets a gauge; SetEnemyType hides it again for a non-acting field object.
        if(this.AIType != ENEMYAI.NONACTION_FIELDOBJECT
        && this.AIType != ENEMYAI.NONACTION_CANNOT_TARGET_FIELDOBJECT
        && this.AIType != ENEMYAI.NONACTION_NOROTATION_FIELDOBJECT
        && this.AIType != ENEMYAI.NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_LOW_NONACTION_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_LOW_NONACTION_CANNOT_TARGET_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_LOW_NONACTION_NOROTATION_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_LOW_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_CANNOT_TARGET_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_NOROTATION_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_HIGH_NONACTION_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_HIGH_NONACTION_CANNOT_TARGET_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_HIGH_NONACTION_NOROTATION_FIELDOBJECT
        && this.AIType != ENEMYAI.FLY_HIGH_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT)
        {
            // All enemies share one gauge container, found by path and created on first use if it
            // does not exist.
            GameObject ehpGa = GameObject.Find("2D/GUI/EnemyHPGaugeRoot");
            if(ehpGa == null)
            {
                ehpGa = new GameObject("EnemyHPGaugeRoot");
                // Requires a scene object at 2D/GUI; GameObject.Find returns null otherwise and
                // reading its transform would throw.
                ehpGa.transform.parent = GameObject.Find("2D/GUI").transform;
                ehpGa.transform.localPosition = Vector3.zero;
            }
            
            // Resources.Load returns null when the prefab is absent, which the else branch below
            // only logs.
            GameObject hpGauge = Resources.Load<GameObject>("Prefabs/Mission/UI/HPGauge");
            if(hpGauge != null)
            {
                GameObject addObj = GameObject.Instantiate(hpGauge) as GameObject;
                // Instantiate gives the copy a "(Clone)" suffix; the character name is appended so
                // each enemy's gauge can be told apart in the hierarchy.
                addObj.name = addObj.name + "_" + charaname;
                addObj.transform.parent = ehpGa.transform;
                addObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                
                // The gauge component sits on the first child; its parent, the instantiated
                // prefab, is what SetEnemyType shows or hides.
                this._lifegauge = addObj.transform.GetChild(0).GetComponent<FieldEnemyHpGauge>();
                if(this._lifegauge != null)
                {
                    this._lifegauge.InitGauge(new Vector3(-100.0f, 0.0f), new Vector3(6.0f, 6.0f));
                }
                else
                {
                    CmnSystem.DebugLog(2, "Do not load gaugecontorller");
                }
            }
            else
            {
                CmnSystem.DebugLog(2, "Do not load HPGauge");
            }
        }
        
#endregion
    }
    
    /// <summary>
    /// 敵の衝突レベル別のダメージ倍率を設定
    /// </summary>
    public void SetCollisionDamageRate(float _normalRate, float _softRate, float _hardRate)
    {
    	// Damage is multiplied by the rate and floored in the part handlers; for example 7 damage
    	// at rate 0.5 becomes 3.
    	this.CollisionNormal_DamageRate = _normalRate;
    	this.CollisionSoft_DamageRate = _softRate;
    	this.CollisionHard_DamageRate = _hardRate;
    }
    
    /// <summary>
    /// ダメージ時のデリゲート登録
    /// </summary>
    public void SetEnemyDamageDelegate(System.Action<Charactor, int> _delegate)
    {
        // Replaces any earlier delegate rather than adding to it; passing null turns the callback
        // off.
        this.EnemyDamageDelegate = _delegate;
    }

    /// <summary>
    /// Meant to be called each frame with the game camera and the UI camera; it shows or hides the
    /// gauge by health, places it above the top collider and sets its fill percentage.
    /// </summary>
    public void DisplayHPGauge(Camera _target, Camera _uicamera)
    {
        if(this._lifegauge == null)
        {
            // ゲージを持たないフィールドオブジェクトの場合は処理を抜ける
            return;
        }

        // The method does not return here, so the SetGauge call at the end sets the value again
        // from LifePoint.
        if (this.GetStatus().LiveStatus == Status.LIVE_STATUS.DEAD)
        {
            this._lifegauge.SetGauge(0.0f);
        }

        // 体力が満タンの場合は非表示にする
        if (this.GetStatus().LifePoint == this.GetDefaultStatus().LifePoint)
        {
            //表示状態なら消す
            if (this._lifegauge.gameObject.activeSelf)
            {
                // The gauge is hidden whenever current life equals the default life, so an
                // undamaged enemy shows no bar.
                this._lifegauge.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!(this._lifegauge.gameObject.activeSelf))
            {
                this._lifegauge.gameObject.SetActive(true);
            }
        }

        // トップコライダーの高さを取得
        if(this._colliderSize == -1.0f)
        {
            // Collider bounds have zero size while the collider or its object is disabled, so the
            // measurement is retried on later calls until a nonzero height appears.
            if (this._topObjectCollider.bounds.size.y != 0.0f)
            {
                this._colliderSize = this._topObjectCollider.bounds.size.y;
            }
        }

        // トップコライダーの上端位置を2D変換
        Vector3 toWorldPoint = new Vector3(
            this.GetGameObject().transform.position.x,
            this.GetGameObject().transform.position.y + this._topObjectOfs + this._colliderSize,
            this.GetGameObject().transform.position.z
        );
        // The world point becomes viewport coordinates (0 to 1 on screen, z as distance) through
        // the game camera, then a point in the UI camera's world space.
        Vector3 toViewPoint = _target.WorldToViewportPoint(toWorldPoint);
        Vector3 toUIWorldPoint = _uicamera.ViewportToWorldPoint(toViewPoint);
        // Shifts the gauge 300 UI units to the right of the projected point.
        toUIWorldPoint.x += 300;       //HPゲージをちょっとずらす

        #region 遠近感に応じたサイズ調整
        // Distance is scaled down by 32 and used as both depth and size; at distance 64, z is 2
        // and the scale is (16 - 2) / 2 = 7, and at 512 or more the scale reaches 0 or below.
        toUIWorldPoint.z = toUIWorldPoint.z / 32;
        this._lifegauge.transform.localPosition = toUIWorldPoint;
        this._lifegauge.transform.localScale = new Vector3( (16.0f - toUIWorldPoint.z) / 2, (16.0f - toUIWorldPoint.z) / 2);
        #endregion

        // Fill is life as a percentage of default life; 30 of 120 gives 25.
        this._lifegauge.SetGauge(((float)this.GetStatus().LifePoint / (float)this.GetDefaultStatus().LifePoint) * 100);
    }

    /// <summary>
    /// Only hides the gauge and leaves its value unchanged; the next DisplayHPGauge call shows it
    /// again if life is below the default.
    /// </summary>
    public void EraseHPGauge()
    {
        //表示状態なら消す
        if (this._lifegauge.gameObject.activeSelf)
        {
            this._lifegauge.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// アップデート(継承元)
    /// </summary>
    protected override void abstractCharacterUpdate()
    {
        // 非アクティブならアップデートを止める
        if(!this._active)
        {
            // Stops the frame here while dormant, so the AI is neither updated nor required to
            // exist.
            return;
        }


        // Any positive flying height sets gravity to 0 on every update; nothing in this class sets
        // it back.
        if (this._AI.FlyingPosition > 0.0f)
        {
            // 飛行中の敵は重力を無効にする
        this.GravityNum = 0.0f;
        }
		
        // AIアップデート
        this._AI.AIUpdate();
    }
    
    /// <summary>
    /// 敵のタイプセット
    /// </summary>
    public void SetEnemyType(int _enemyType)
    {
        // The type is stored before CreateAI, which is given only this character.
        this._AIType = (ENEMYAI)_enemyType;
        this._AI = EnemyAIBase.CreateAI(this);
        

        // Behaviour is chosen from substrings of the enum name: FIELDOBJECT, NONACTION,
        // CANNOT_TARGET, COMBO and NOROTATION; for example
        // FLY_LOW_NONACTION_NOROTATION_FIELDOBJECT is a field object with a hidden gauge and no
        // random facing.
        bool isFieldObject = this.AIType.ToString().IndexOf("FIELDOBJECT") != -1 ? true : false;
        int layerNumber = -1;

        // 動作しないフィールドオブジェクトはHPゲージを表示しない
        if (this._lifegauge != null)
        {
            // Toggles the whole instantiated gauge prefab, hiding it only when the name contains
            // both FIELDOBJECT and NONACTION, and showing it otherwise.
            this._lifegauge.transform.parent.gameObject.SetActive(!(isFieldObject && this.AIType.ToString().IndexOf("NONACTION") != -1));
        }

        // レイヤーを更新(デフォルトは敵オブジェクト)
        layerNumber = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT);

        // 名前欄にGuardianが含まれていない && FIELDOBJECTの場合
        if (this.GetGameObject().name.ToString().IndexOf("Guardian") == -1 && isFieldObject)
        {
            // フィールドオブジェクトの種類別処理
            layerNumber = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT);

            // ロックオンできないオブジェクトのタグ設定
            if (this.AIType.ToString().IndexOf("CANNOT_TARGET") != -1)
            {
                // The tag is assigned only to field objects whose GameObject name lacks
                // "Guardian"; other enemies keep their existing tag.
                this.GetGameObject().tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_CANNOT_TARGET);
            }

            // コンボゾイドのタグ設定
            if (this.AIType.ToString().IndexOf("COMBO") != -1)
            {
                // Checked after CANNOT_TARGET, so a name containing both ends with the combo tag;
                // TriggerEvent_Enter and ExploadNormalEnemy test this tag.
                this.GetGameObject().tag = ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO);
            }
			
			// 向き固定指定がない限り向きをランダム設定
			if(this.AIType.ToString().IndexOf("NOROTATION") == -1)
			{
		        // Random yaw between -180 and 180 degrees, keeping the existing x and z angles.
		        this.CharacterTransform.localEulerAngles = new Vector3(
		            this.CharacterTransform.localEulerAngles.x, 
		            Random.Range(-180.0f, 180.0f), 
		            this.CharacterTransform.localEulerAngles.z
		        );
			}
        }

        // AIの種類からゾイドのタイプを設定
        this.GetGameObject().layer = layerNumber;
        if (isFieldObject)
        {
            // Field objects always get TELMERIO_TYPE.NON. For other enemies, only ones that neither
            // fly nor are bosses get GROUND_POWER; the rest keep their earlier type.
            this.TelmerioType = TELMERIO_TYPE.NON;
        }
        else
        {

            // Reads flags from the AI created a few lines above, so this must stay after CreateAI.
            if (!this.AI.isFlying && !this.AI.isBoss)
            {
                this.TelmerioType = TELMERIO_TYPE.GROUND_POWER;
            }
        }
    }
	
	/// <summary>
	/// 武器使用チェック
	/// </summary>
	public void UseWeaponCheck(Charactor _target)
	{
        // 非アクティブならアップデートを止める
        if(!this._active)
        {
            // Same dormant guard as the update, so inactive enemies never ask the AI to fire.
            return;
        }
        
		// AI武器使用チェック
		this._AI.AIWeaponUseCheck(_target);
	}

    /// <summary>
    /// 初期状態で敵ゾイドを持たせる場合に使用する
    /// </summary>
    /// <param name="_obj">ゾイドのオブジェクト</param>
    public void EnemySetGameObject(GameObject _obj)
    {
        // 既に存在しているゲームオブジェクトは消しておく
        this.DestroyGameObject();

        // The new object replaces the one destroyed just above; named part colliders are then
        // routed to the level-specific handlers, so their hits are scaled by the matching rate.
        this.setGameObject(_obj);

        // レイヤー変更
        int layerMask = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT);
        this.GetGameObject().layer = layerMask;

        // 自分のオブジェクト下階層にあるコライダーを取得
        List<Collider> colliders = new List<Collider>();
        // Same collider collection as in the constructor, run on the new object.
        CmnSystem.getTypeComponentFromAllChildAndObject(this.GetGameObject(), ref colliders);
        foreach (Collider col in colliders)
        {
            // レイヤー変更
            col.gameObject.layer = layerMask;

            // オブジェクト名称にCollision_が含まれている場合、CollisionEventListenerをヒットイベント登録
            if (col.gameObject.name.IndexOf("Collision_") != -1)
            {
                
                // Substring matching again, so a name containing several level words gets a
                // listener for each level it contains.
                if(col.gameObject.name.IndexOf("Normal") != -1)
                {
                    CollisionEventListenerCharacter eventListener = col.gameObject.AddComponent<CollisionEventListenerCharacter>();
                    eventListener.setCollisionDelegate(CollisionEvent_Enter_Parts_Normal, null, null);
                    eventListener.setTriggerDelegate(TriggerEvent_Enter_Parts_Normal, null, null);
                    eventListener.CollisionCharacter = this;
                }
                
                if(col.gameObject.name.IndexOf("Soft") != -1)
                {
                    CollisionEventListenerCharacter eventListener = col.gameObject.AddComponent<CollisionEventListenerCharacter>();
                    eventListener.setCollisionDelegate(CollisionEvent_Enter_Parts_Soft, null, null);
                    eventListener.setTriggerDelegate(TriggerEvent_Enter_Parts_Soft, null, null);
                    eventListener.CollisionCharacter = this;
                }
                
                if(col.gameObject.name.IndexOf("Hard") != -1)
                {
                    CollisionEventListenerCharacter eventListener = col.gameObject.AddComponent<CollisionEventListenerCharacter>();
                    eventListener.setCollisionDelegate(CollisionEvent_Enter_Parts_Hard, null, null);
                    eventListener.setTriggerDelegate(TriggerEvent_Enter_Parts_Hard, null, null);
                    eventListener.CollisionCharacter = this;
                }
            }
        }
    }
	
	/// <summary>
	/// 武器発射位置のリセット
	/// </summary>
	public void ResetShootPos()
	{
		// Looks for a direct child named ShootPosObject and reuses it; otherwise one is created.
		Transform _resetPos = this.CharacterTransform.FindChild("ShootPosObject");
		
		// Nullだったら生成
		if(_resetPos == null)
		{
			GameObject addObj = GameObject.Instantiate(Resources.Load("Prefabs/Empty") as GameObject) as GameObject;
			// The offset (0, 5, 5) is added in world axes, not along the character's facing, and
			// the position is set before parenting so it is kept as a world position.
			addObj.transform.position = CharacterTransform.position + new Vector3(0.0f, 5.0f, 5.0f);
			addObj.transform.parent = this.CharacterTransform;
			addObj.name = "ShootPosObject";
			
			// Both branches leave ShootPosObject pointing at the named child.
			this.ShootPosObject = addObj;
		}
		// あるなら登録
		else
		{
			this.ShootPosObject = _resetPos.gameObject;
		}
	}
    #region virtual

    // オブジェクト衝突時
    protected override void CollisionEvent_Enter(Collision _collision)
    {
        // Only the player object layer is handled here; the per-part version also accepts support
        // characters.
        if(_collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_OBJECT))
        {
            // The colliding object is expected to carry a CollisionEventListenerCharacter, whose
            // CollisionCharacter is used as the attacker.
            CollisionEventListenerCharacter eventListener = _collision.gameObject.GetComponent<CollisionEventListenerCharacter>();
            
            //Bossがモーション攻撃中の場合はヒット処理を呼ぶ
            if(AI.isBoss && (AI as EnemyAI_BossBase).isDirectAttack && (AI as EnemyAI_BossBase).DirectAttackWeapon is DirectAttackWeaponBoss_MotionAttack)
            {
            	(AI as EnemyAI_BossBase).MotionAttackHitDelegate(eventListener.CollisionCharacter);
            }
            
            // Damage is calculated from attacker and target without any collision-level rate.
            var _damage = CalcDamage(eventListener.CollisionCharacter, this);
            // 被ダメージ処理
            Damage(
                _damage,
                true,
                true,
                (_collision.gameObject.layer != LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT)),
                false);

            // ダメージ時のデリゲートが登録されていたら呼び出し
            if(this.EnemyDamageDelegate != null)
            {
                // The callback receives the attacker and the same damage value passed to Damage.
                this.EnemyDamageDelegate(eventListener.CollisionCharacter, _damage);
            }
			
			// 体力が0以下になったら死亡処理へ
			if(GetStatus().LifePoint <= 0)
			{
				// Only enemies that are neither bosses nor guardians are deactivated; the others
				// stay Active, so their update and handlers keep running.
				this._AI.AIDeadAction();
                if (!this.AI.isBoss && !this.isGuardian)
                {
                    this.Active = false;
                }
			}
			
			if(!AI.isBoss)
			{
		        // Bosses use a louder physical-attack sound; other enemies use the object-hit
		        // sound.
		        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE19_SE_TELMERIO_Object_Hit, 0.4f);
			}
			else
			{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE32_Physical_Attack, 1.0f);
			}
			
			// 着弾エフェクトを生成
			EffectObject.Create(EffectObject.EFFECT_TYPE.N_DIRECTEFFECT_A, _collision.contacts[0].point, null, 0.0f);
        }
    }

    // オブジェクト衝突終了時
    protected override void CollisionEvent_Exit(Collision _collision)
    {

    }

    // オブジェクト衝突判定中
    protected override void CollisionEvent_Stay(Collision _collision)
    {

    }
    
    /// <summary>
    /// Level codes are 0 normal, 1 soft and 2 hard, matching the rate checks in
    /// CollisionEvent_Enter_Parts.
    /// </summary>
    private void CollisionEvent_Enter_Parts_Normal(Collision _collision)
    {
        CollisionEvent_Enter_Parts(_collision, 0);
    }
    private void CollisionEvent_Enter_Parts_Soft(Collision _collision)
    {
        CollisionEvent_Enter_Parts(_collision, 1);
    }
    private void CollisionEvent_Enter_Parts_Hard(Collision _collision)
    {
        CollisionEvent_Enter_Parts(_collision, 2);
    }
    
    /// <summary>
    /// The order matters: the wall check runs first, then the combo exit, then the two bullet
    /// branches.
    /// </summary>
    protected override void TriggerEvent_Enter(Collider _collider)
    {
        // 壁衝突時は即死
        if(_collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP)
        && _collider.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_WALL)) 
        {
            
            // A wall kill sets the status directly and skips Damage, the damage callback and the
            // Active change made by the bullet branches.
            this._AI.AIDeadAction();
            // ステータスを変更
            Status _status = this.GetStatus();
            _status.LiveStatus = Status.LIVE_STATUS.DEAD;
            _status.LifePoint = 0;
            // The modified status is written back with SetStatus.
            this.SetStatus(_status);
        }
        
        // コンボゾイドは処理なし
        if(GetGameObject().tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
        {
            // Placed after the wall check, so combo objects can still die on walls but take no
            // bullet damage.
            return;
        }

        // 弾丸衝突時の処理
		if(_collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_BULLET)
		|| _collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET))
		{
			// Objects on the bullet layers are expected to carry a BulletBase.
			BulletBase bullet = _collider.gameObject.GetComponent<BulletBase>();
			
			// No collision-level rate and no minimum of 1 is applied in the whole-body handler.
			var _damage = Charactor.CalcDamage(bullet, this);
			
			SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE17_SE_TELMERIO_Enemy_Hit, 0.3f);
			
			// ダメージ処理
			Damage(
				_damage,
				true,
				true,
				true,
				false
			);
	
			// ダメージ時のデリゲートが登録されていたら呼び出し
			if(this.EnemyDamageDelegate != null)
			{
				// Damage is credited to the character that owns the bullet's weapon.
				this.EnemyDamageDelegate(bullet.getWeaponData().getParentCharacter(), _damage);
			}
			
			// 体力が0以下になったら死亡処理へ
			if(GetStatus().LifePoint <= 0)
			{
				this._AI.AIDeadAction();
                if (!this.AI.isBoss && !this.isGuardian)
                {
                    this.Active = false;
                }
				
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 0.4f);
			}
			
			// Returning here keeps the special-bullet branch from being evaluated for the same
			// collider.
			return;
		}
        
        // 特殊弾丸衝突時の処理
		if(_collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL)
		|| _collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL))
		{
			BulletBase bullet = _collider.gameObject.GetComponent<BulletBase>();
			
			var _damage = Charactor.CalcDamage(bullet, this);
			
			// Among all the hit handlers, only this branch passes true as the last Damage
			// argument; the part handler's special branch passes false.
			SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE17_SE_TELMERIO_Enemy_Hit, 0.3f);
			
			// ダメージ処理
			Damage(
				_damage,
				true,
				true,
				true,
				true
			);
	
			// ダメージ時のデリゲートが登録されていたら呼び出し
			if(this.EnemyDamageDelegate != null)
			{
				this.EnemyDamageDelegate(bullet.getWeaponData().getParentCharacter(), _damage);
			}
			
			// 体力が0以下になったら死亡処理へ
			if(GetStatus().LifePoint <= 0)
			{
				this._AI.AIDeadAction();
                if (!this.AI.isBoss && !this.isGuardian)
                {
                    this.Active = false;
                }
				
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 0.4f);
			}
			
			return;
		}
    }

    protected override void TriggerEvent_Exit(Collider _collider)
    {

    }

    protected override void TriggerEvent_Stay(Collider _collider)
    {

    }

    /// <summary>
    /// Trigger wrappers use the same level codes as the collision wrappers.
    /// </summary>
    private void TriggerEvent_Enter_Parts_Normal(Collider _collider)
    {
        TriggerEvent_Enter_Parts(_collider, 0);
    }
    private void TriggerEvent_Enter_Parts_Soft(Collider _collider)
    {
        TriggerEvent_Enter_Parts(_collider, 1);
    }
    private void TriggerEvent_Enter_Parts_Hard(Collider _collider)
    {
        TriggerEvent_Enter_Parts(_collider, 2);
    }
	
	#endregion
	
	
	#region User

    /// <summary>
    /// Handles a body contact on a named part: it accepts player and support character objects,
    /// scales the damage by the part's rate, then follows the same death, sound and effect steps as
    /// the whole-body handler.
    /// </summary>
    private void CollisionEvent_Enter_Parts(Collision _collision, int _collisionLevel)
    {
        if(_collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_OBJECT)
        || _collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT))
        {
            CollisionEventListenerCharacter eventListener = _collision.gameObject.GetComponent<CollisionEventListenerCharacter>();
            
            //Bossがモーション攻撃中の場合はヒット処理を呼ぶ
            if(AI.isBoss && (AI as EnemyAI_BossBase).isDirectAttack && (AI as EnemyAI_BossBase).DirectAttackWeapon is DirectAttackWeaponBoss_MotionAttack)
            {
                (AI as EnemyAI_BossBase).MotionAttackHitDelegate(eventListener.CollisionCharacter);
            }
            
            var _damage = CalcDamage(eventListener.CollisionCharacter, this);
            
            // 衝突レベルが通常：normalレートをかける
            if(_collisionLevel == 0)
            {
            	// Floors the product; for example 15 at rate 0.3 gives 4.5, stored as 4. No
            	// minimum is applied here, so rate 0 gives 0 damage.
            	_damage = Mathf.FloorToInt(_damage * CollisionNormal_DamageRate);
            }
            
            // 衝突レベルが柔らか：softレートをかける
            if(_collisionLevel == 1)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionSoft_DamageRate);
            }
            
            // 衝突レベルが硬い：hardレートをかける
            if(_collisionLevel == 2)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionHard_DamageRate);
            }
	
            // Damage is applied after scaling, and the scaled value is the one reported to the
            // callback.
            Damage(
                _damage,
                true,
                true,
                true,
                false
            );

            // ダメージ時のデリゲートが登録されていたら呼び出し
            if(this.EnemyDamageDelegate != null)
            {
                this.EnemyDamageDelegate(eventListener.CollisionCharacter, _damage);
            }
			
			// 体力が0以下になったら死亡処理へ
			if(GetStatus().LifePoint <= 0)
			{
				// Same deactivation rule as the whole-body handler: bosses and guardians stay
				// active.
				this._AI.AIDeadAction();
                if (!this.AI.isBoss && !this.isGuardian)
                {
                    this.Active = false;
                }
			}
			
			if(!AI.isBoss)
			{
		        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE19_SE_TELMERIO_Object_Hit, 0.4f);
			}
			else
			{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE32_Physical_Attack, 1.0f);
			}
			
			// 着弾エフェクトを生成
			EffectObject.Create(EffectObject.EFFECT_TYPE.N_DIRECTEFFECT_A, _collision.contacts[0].point, null, 0.0f);
        }
    }
    
    /// <summary>
    /// Bullet hits on a named part; unlike TriggerEvent_Enter there is no wall check and no
    /// combo-tag exit here.
    /// </summary>
    private void TriggerEvent_Enter_Parts(Collider _collider, int _colliderLevel)
    {
        // 弾丸衝突時の処理
        if(_collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_BULLET)
        || _collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET))
        {
            BulletBase bullet = _collider.gameObject.GetComponent<BulletBase>();

            var _damage = Charactor.CalcDamage(bullet, this);
            
            // 衝突レベルが通常：normalレートをかける
            if(_colliderLevel == 0)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionNormal_DamageRate);
            }
            
            // 衝突レベルが柔らか：softレートをかける
            if(_colliderLevel == 1)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionSoft_DamageRate);
            }
            
            // 衝突レベルが硬い：hardレートをかける
            if(_colliderLevel == 2)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionHard_DamageRate);
            }

            // A hit always deals at least 1; for example 3 at rate 0.2 gives 0.6, floored to 0,
            // then raised to 1.
            _damage = _damage <= 0 ? 1 : _damage;
            
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE17_SE_TELMERIO_Enemy_Hit, 0.3f);

            // ダメージ処理
            Damage(
                _damage,
                true,
                true,
                true,
                false);

            // ダメージ時のデリゲートが登録されていたら呼び出し
            if(this.EnemyDamageDelegate != null)
            {
                // The callback gets the bullet's owning character and the clamped, scaled damage.
                this.EnemyDamageDelegate(bullet.getWeaponData().getParentCharacter(), _damage);
            }
			
			// 体力が0以下になったら死亡処理へ
			if(GetStatus().LifePoint <= 0)
			{
				this._AI.AIDeadAction();
                if (!this.AI.isBoss && !this.isGuardian)
                {
                    this.Active = false;
                }
				
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 0.4f);
			}
			
			// Prevents the special-bullet branch from also running for this collider.
			return;
        }
        
        // 特殊弾丸衝突時の処理
		if(_collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL)
		|| _collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL))
		{
			BulletBase bullet = _collider.gameObject.GetComponent<BulletBase>();
			
			var _damage = Charactor.CalcDamage(bullet, this);
			
            // 衝突レベルが通常：normalレートをかける
            if(_colliderLevel == 0)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionNormal_DamageRate);
            }
            
            // 衝突レベルが柔らか：softレートをかける
            if(_colliderLevel == 1)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionSoft_DamageRate);
            }
            
            // 衝突レベルが硬い：hardレートをかける
            if(_colliderLevel == 2)
            {
            	_damage = Mathf.FloorToInt(_damage * CollisionHard_DamageRate);
            }

            // Same minimum of 1 as the ordinary bullet branch.
            _damage = _damage <= 0 ? 1 : _damage;
            
			// Hit sound volume matches the ordinary bullet branch; the destroy sound below plays
			// only once life reaches 0 or below.
			SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE17_SE_TELMERIO_Enemy_Hit, 0.3f);
			
			// ダメージ処理
			Damage(
				_damage,
				true,
				true,
				true,
				false
			);

			// ダメージ時のデリゲートが登録されていたら呼び出し
			if(this.EnemyDamageDelegate != null)
			{
				this.EnemyDamageDelegate(bullet.getWeaponData().getParentCharacter(), _damage);
			}
						
			// 体力が0以下になったら死亡処理へ
			if(GetStatus().LifePoint <= 0)
			{
				this._AI.AIDeadAction();
                if (!this.AI.isBoss && !this.isGuardian)
                {
                    this.Active = false;
                }
				
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 0.4f);
			}
			
			// Final branch; colliders on other layers fall through with no effect.
			return;
		}
    }

    #endregion

    /// <summary>
    ///  ノーマルな大きさの敵を爆発させます．
    /// </summary>
    /// <param name="_effectRoot">Effect root.</param>
    public void ExploadNormalEnemy(GameObject _effectRoot = null)
    {
        // コンボゾイドの場合は処理なし
        if(GetGameObject().tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
        {
            // Combo-tagged objects produce no explosion, matching their exemption from bullet
            // damage.
            return;
        }
		
		// Effect is placed at the model's centre object rather than at the root transform.
		EffectObject.Create(EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL, this.ModelCenterObjectTransform.position, null, 0.0f);
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 1.0f);
    }
    
    
    /// <summary>
    /// デカ敵を爆発させます．
    /// </summary>
    /// <returns><c>true</c>if expload is end(explosion is finished).</returns>
    public bool ExploadBossEnemy()
    {
        // 終了フレームだったらtrue;
        if (this.BossExploadFrame == 0)
        {
            // Once the counter reaches 0 the method keeps returning true; nothing in this class
            // resets it, so the sequence runs once per instance.
            return true;
        }
        
        // 爆発開始時：収束エフェクトを生成
        if (this.BossExploadFrame == 180)
        {
            // The converging effect runs on the first call, while the counter still holds its
            // start value of 180.
            new EffectObject(
                EffectObject.EFFECT_TYPE.N_EXPLOSION_BIG_CONVERGE,
                this.ModelCenterObjectTransform.parent.gameObject,
                this.ModelCenterObjectTransform.position);
        }
        

        // 大爆発エフェクトを生成して非アクティブにする
        if (this.BossExploadFrame == 60)
        {
            // Big explosion at the model centre's x and z but at the character root's height.
            new EffectObject(
                EffectObject.EFFECT_TYPE.N_EXPLOSION_BIG_EXPLODE,
                this.getCharacterRoot(),
                new Vector3(this.ModelCenterObjectTransform.position.x, this.CharacterTransform.position.y, this.ModelCenterObjectTransform.position.z));
            SoundController.getInstance().SoundStopSE(SoundController.SOUND.NonSound);
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 1.0f);
            // Deactivation happens at counter 60, but callers keep calling until it returns true,
            // since the counter logic does not depend on Active.
            this.Active = false;
        }
        // 終了フレームをデクリメント
        --this.BossExploadFrame;
        
        // Trace: the first call moves 180 to 179 and returns false, the call at 60 triggers the
        // explosion, and the call at 1 reaches 0 and returns true.
        if (this.BossExploadFrame > 0)
        {
            return false;
        }
        return true;
    }
}
