/*
 * Drives the lane-running player in a mission: every update it reads swipe and long-press input,
 * switches lanes, changes forward speed in fixed steps and moves a camera rig after the character.
 * The constructor puts a new parent object above the scene camera, and all later camera motion
 * moves that parent, not the camera. Touch callbacks set fields (slide vector, move mode, special
 * gauge) that PlayerCharacterUpdate reads on the next frame. Collision, jump and hole callbacks
 * change speed or switch to a death path. DeadMove, HoleDeadCameraAnimation and FinishCameraAction
 * are separate end-of-run camera and motion paths.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// プレイヤーキャラクター
/// </summary>
public class PlayerCharactor : PlayerCharacterBase
{

	/// <summary>
	/// Start this instance.
	/// </summary>
	public PlayerCharactor(int id, string name, string charaname, string parent, Vector3 point, MapEffecter effecter, int isMultiPlay = 0 ) : base(id, name, charaname, parent, point, effecter, isMultiPlay )
	{
		// Puts a new parent above the camera at the camera's world pose, so the camera keeps its
		// place at zero local position and rotation. From then on, camera placement sets
		// PlayerCameraParentObjectTransform.
		PlayerCamera = GameObject.Find( "Player" ).transform.FindChild( "Camera" ).GetComponent<Camera>();
		PlayerCameraParentObject = new GameObject();
		PlayerCameraParentObject.name = "PlayerCameraParentObject";
		PlayerCameraParentObjectTransform = PlayerCameraParentObject.transform;
		PlayerCameraParentObjectTransform.parent = PlayerCamera.transform.parent;
		PlayerCameraParentObjectTransform.position = PlayerCamera.transform.position;
		PlayerCameraParentObjectTransform.rotation = PlayerCamera.transform.rotation;
		PlayerCamera.transform.parent = PlayerCameraParentObject.transform;
		PlayerCamera.transform.localPosition = Vector3.zero;
		PlayerCamera.transform.localEulerAngles = Vector3.zero;
		
		GetGameObject().GetComponent<Animator>().SetBool( Animator.StringToHash( "IsRun" ), true );

		// Hidden until an up swipe restarts it. The offset (0,1,-1) is relative to the character
		// object.
		SpeedUpEffect = new EffectObject( EffectObject.EFFECT_TYPE.SPEEDUP, GetGameObject(), new Vector3( 0f, 1f, -1f ) );
		SpeedUpEffect.Effect.SetActive( false );


		// Only the enter handler is registered; stay and exit are passed as null.
		CollisionEventListener.setCollisionDelegate(MissionPlayerCpllisionEvent_Enter, null, null);

		IgnoreCheckDirectAttackWeapon = true;

		setHoleCollisionDelegate( HoleCollisionEvent );

		setJumpStartDelegate( JumpStartEvent );
		setJumpFinishDelegate( JumpFinishEvent );

		// Created at the model centre and hidden; an up swipe restarts it.
		CollisionattackEffect = new EffectObject( EffectObject.EFFECT_TYPE.N_COLLISION_ATTACK, GetGameObject(), ModelCenterObjectTransform.position );
		CollisionattackEffect.Effect.SetActive( false );
	}

	/// <summary>
	/// 現在のレーン
	/// </summary>
	private short _nowLine;
	/// <summary>
	/// Lane index, starting at 0. The target x is LineSpace * NowLine, and the value stays clamped
	/// to MinLine..MaxLine.
	/// </summary>
	public short NowLine{
		get{
			return this._nowLine;
		}
	}

	/// <summary>
	/// The lines pace.
	/// </summary>
	private float LineSpace = MissionMapController.LineSpaceX;
	/// <summary>
	/// Lane bounds are copied once from MissionMapController when the object is built.
	/// </summary>
	private short MinLine = MissionMapController.MinLine;
	private short MaxLine = MissionMapController.MaxLine;

	/// <summary>
	/// スワイプの閾値
	/// </summary>
	private int SwipeThreshold = 150;
	
	private Vector3 TouchStartPoint;
	private Vector3 SlideVector;
	private bool isMoveTouch = false;
	private bool isInputSkip = false;
	private int isMoveTouchCount = 0;

	/// <summary>
	/// カメラアニメーションの加算値
	/// </summary>
	private int CameraAnimationCount = 0;
	/// <summary>
	/// Size of the camera's z shift after a speed change. -10 pulls the camera back and +10 moves
	/// it closer, from the base offset of -18.
	/// </summary>
	private int CameraAnimationDistance = 10;
	private float CameraAnimationAdditionPoint=0f;


	private EffectObject SpeedUpEffect = null;
	
	/// <summary>
	/// 穴に落ちて死亡
	/// </summary>
	private bool HoleDeadFlag = false;
	
	/// <summary>
	/// 当たり判定での攻撃不可フレーム
	/// </summary>
	private static readonly int CollisionAttackDefaultFrame = 45;
	/// <summary>
	/// Counts down once per update. While it is above 0, the boosted collision attack is active.
	/// </summary>
	private int CollisionAttackFrame = 0;
	
	/// <summary>
	/// あたり判定での攻撃倍率
	/// </summary>
	private static readonly float CollisionAttackPowerUpRate = 2f;
	private EffectObject CollisionattackEffect = null;

	
	/// <summary>
	/// 穴に落ちて死亡カメラアニメーション回数
	/// </summary>
	private int HoleDeadcameraAnimationCount = 5;
	/// <summary>
	/// HoleDeadCameraAnimation returns true once this counter reaches HoleDeadcameraAnimationCount.
	/// </summary>
	private int HoleDeadCameraAnimationFrame = 0;

	/// <summary>
	/// フィニッシュカメラアクションシーケンスがあるかどうか
	/// 
	/// この時は通常のカメラアニメを制御しない
	/// </summary>
	private bool FinishCameraActionSequence = false;

	public bool isPlayingFinishCameraAction = false;
	private int FinishCameraActionFrame = 0;
	/// <summary>
	/// Offsets added in 30 equal steps on top of the normal camera position and the 15° pitch.
	/// </summary>
	private Vector3 FinishCameraActionGotoPositionTarget = new Vector3( 7f, -2f, 32f );
	private Vector3 FinishCameraActionGotoEulerAngleTarget = new Vector3( 33f, -129f, 0f );

	/// <summary>
	/// Updates the charactor.
	/// </summary>
	protected override void PlayerCharacterUpdate()
	{
		// After falling into a hole, only forward motion runs: no input, no lane moves, no camera
		// follow.
		if(HoleDeadFlag)
		{
			MoveChara(new Vector3( 0f, 0f, NowSpeed ) );
			return;
		}

		// The counter reaches exactly 0 only 45 updates after an up swipe sets it to 45. From 0 it
		// goes to -1 and below, so this branch doesn't fire at start.
		if( --CollisionAttackFrame == 0)
		{
			Status df = GetDefaultStatus();
			Status status = GetStatus();
			status.Power = df.Power;
			SetStatus( status );

			CanUseCollisionEvent = true;
		}

		CmnSystem.INPUTSTATUS InputStatus = cmnSystem.GetInputStatus();

		Vector3 moveVec = new Vector3();

		moveVec.z = NowSpeed;
		
		// Swipes are ignored while jumping, when dead, or for one frame after a long-press move
		// ends (isInputSkip).
		if(( InputStatus == CmnSystem.INPUTSTATUS.SWIPE ) && (GetStatus().LifePoint > 0) && (!isInputSkip) && !isJump )
		{
			if( cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.LEFT )
			{
				CharacterAnimator.SetTrigger( Animator.StringToHash( "SideStepToLeft" ) );
				// Decrement, then clamp: a left swipe at MinLine leaves the lane at MinLine.
				this._nowLine = --this._nowLine < MinLine ? MinLine : this._nowLine;
				SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE15_SE_TELMERIO_Move, 0.5f, false );

			}else if ( cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.RIGHT )
			{
				CharacterAnimator.SetTrigger( Animator.StringToHash( "SideStepToRight" ) );
				this._nowLine = ++this._nowLine > MaxLine ? MaxLine : this._nowLine;
				SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE15_SE_TELMERIO_Move, 0.5f, false );

			}else if( cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.UP )
			{
				CollisionAttackFrame = CollisionAttackDefaultFrame;
				Status status = GetStatus();
				status.Power = (int)Mathf.CeilToInt((float)GetDefaultStatus().Power * CollisionAttackPowerUpRate);
				SetStatus( status );
				CanUseCollisionEvent = false;
				// Turning the effect off and on again restarts it, even if it is still playing.
				CollisionattackEffect.Effect.SetActive( false );
				CollisionattackEffect.Effect.SetActive( true );

				CameraAnimationAdditionPoint = -CameraAnimationDistance;

				SpeedUpEffect.Effect.SetActive( false );
				SpeedUpEffect.Effect.SetActive( true );


				SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE15_SE_TELMERIO_Move, 0.5f, false );
				if( NowSpeed < MaxSpeed )
				{
					// One speed step is (MaxSpeed - MinSpeed) / SpeedSplit. For example, 10, 2 and
					// 4 give a step of 2.
					NowSpeed += ( MaxSpeed - MinSpeed ) / ( SpeedSplit * 1.0f );
					moveVec.z = NowSpeed;
				}
			}
			
			else if( cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.DOWN )
			{
				if( NowSpeed > MinSpeed )
				{
					CameraAnimationAdditionPoint += CameraAnimationDistance;
					// Adds +10 and caps the magnitude at 10. From -10 (after an up swipe) the
					// value becomes 0, from 0 it becomes 10, and from 10 it stays at 10.
					CameraAnimationAdditionPoint = Mathf.Abs( CameraAnimationAdditionPoint ) > ( CameraAnimationDistance * 1 ) ? (CameraAnimationDistance * 1 ) : CameraAnimationAdditionPoint;

					NowSpeed -= ( MaxSpeed - MinSpeed ) / ( SpeedSplit * 1.0f );
					moveVec.z = NowSpeed;
					SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE15_SE_TELMERIO_Move, 0.5f, false );

				}
			}
		}
		// The skip covers only the first update after a long-press move ends.
		isInputSkip = false;

		if(this.isMoveTouch){
			// SlideVector is start minus current, so a negative x means the finger moved right. A
			// lane step fires only when isMoveTouchCount is a multiple of 15.
			if( this.SlideVector.x < (float)-this.SwipeThreshold && ( this.isMoveTouchCount % 15 ) == 0) {
				short bef = _nowLine;
				this._nowLine = ++this._nowLine > MaxLine ? MaxLine : this._nowLine;

				// The side-step animation plays only if the clamp actually changed the lane.
				if( bef != _nowLine )
				{
					CharacterAnimator.SetTrigger( Animator.StringToHash( "SideStepToRight" ) );
				}
			}
			if( this.SlideVector.x > (float)this.SwipeThreshold && ( this.isMoveTouchCount % 15 ) == 0 ) {
				short bef = _nowLine;
				this._nowLine = --this._nowLine < MinLine ? MinLine : this._nowLine;
				
				if( bef != _nowLine )
				{
					CharacterAnimator.SetTrigger( Animator.StringToHash( "SideStepToLeft" ) );
				}
			}
		}

		Vector3 characterPos = CharacterTransform.localPosition;
		if( Mathf.Abs( characterPos.x ) != Mathf.Abs( LineSpace * (float)_nowLine ))
		{
			// Eases toward the lane x by one fifth of the remaining gap per frame. From x=0 to a
			// target of 4, the steps are 0.8, then 0.64, and so on. Once a step falls below 0.01,
			// the character snaps to the lane x.
			moveVec.x = (LineSpace * (float)_nowLine - CharacterTransform.localPosition.x ) / 5f;
			if( Mathf.Abs( moveVec.x ) < 0.01f )
			{
				moveVec.x = 0f;
				CharacterTransform.position = new Vector3( ( LineSpace * (float)_nowLine ), CharacterTransform.position.y, CharacterTransform.position.z );
			}
		}
		MoveChara( moveVec );


		if( !FinishCameraActionSequence )
		{
			// Camera rig follows the character's first child at offset (0,16,-18+shift), pitched
			// 15°. Skipped while the finish camera sequence owns the rig.
			PlayerCameraParentObjectTransform.position = CharacterTransform.GetChild(0).transform.position + new Vector3( 0f, 16f, -18f + CameraAnimationAdditionPoint );
			PlayerCameraParentObjectTransform.localEulerAngles = new Vector3( 15f, 0f, 0f );
			
			if( Mathf.Abs( CameraAnimationAdditionPoint ) > 0f )
			{
				// Every third frame the shift moves 1 toward 0 and is clamped there. A shift of
				// -10 returns to 0 in about 30 frames.
				if( ( ++CameraAnimationCount % 3 ) == 0 )
				{
					if( CameraAnimationAdditionPoint < 0f )
					{
						CameraAnimationAdditionPoint = ( CameraAnimationAdditionPoint += 1f ) > 0f ? 0f : CameraAnimationAdditionPoint;
					}
					if( CameraAnimationAdditionPoint > 0f )
					{
						CameraAnimationAdditionPoint = ( CameraAnimationAdditionPoint -= 1f ) < 0f ? 0f : CameraAnimationAdditionPoint;
					}
				}
			}
		}



		CharacterAnimator.SetFloat( Animator.StringToHash( "Speed" ), NowSpeed );
		if( NowSpeed != 0 )
		{
			// For example, NowSpeed 2 gives an animator speed of 1.0. At speed 0 the previous
			// animator speed is kept.
			CharacterAnimator.speed = (NowSpeed + 1) / 3f;
		}
	}
	
	/// <summary>
	/// Touches the event begin.
	/// </summary>
	public override void TouchEventBegin()
	{
		// Stored start point that StationaryDelegate measures the slide from.
		TouchStartPoint = cmnSystem.GetTouchPoint();
	}
	
	/// <summary>
	/// Touches the event end.
	/// </summary>
	public override void TouchEventEnd()
	{
		if( isMoveTouch == true )
		{
			// Makes the next update ignore the swipe that this release may report.
			isInputSkip = true;
		}

		isMoveTouchCount = 0;
		isMoveTouch = false;

		SpecialWeaponBase sp = getSPWeapon();
		
		// A release fires the special weapon only if the gauge reached the weapon's UseGauge. The
		// gauge always resets on release.
		if( sp.UseGauge <= _UseSpecialGauge )
		{
			_useSpecialWeaponIndex = 0;
			SpecialUseEffect.Effect.SetActive(false);
			SpecialUseEffect.Effect.SetActive(true);
		}
		_UseSpecialGauge = 0;
		SpecialChargeEffect.Effect.SetActive( false );

	}


	public override void StationaryDelegate()
	{
		Vector3 slideV = TouchStartPoint - cmnSystem.GetTouchPoint();
		
		// Counts only long-press slides that are mainly horizontal. After more than 10 counts, a
		// slide beyond the threshold turns on move mode.
		if(LongTapMoveActive && Mathf.Abs(slideV.x) > Mathf.Abs(slideV.y) )
		{
			this.isMoveTouchCount++;
			if( this.isMoveTouchCount > 10)
			{
				if(slideV.x < -SwipeThreshold || slideV.x > SwipeThreshold)
				{
					isMoveTouch = true;
					SlideVector = slideV;
				}
			}
		}

		// In move mode the special gauge stays empty and does not charge.
		if( isMoveTouch )
		{
			_UseSpecialGauge = 0;
			SpecialChargeEffect.Effect.SetActive( false );
			return;
		}
		
		_UseSpecialGauge += _UseSpecialGaugeChargeSpeed;
		// Charges by _UseSpecialGaugeChargeSpeed per call and caps at _SpecialGaugeNum. The charge
		// effect appears once the gauge is high enough to fire.
		_UseSpecialGauge = (_UseSpecialGauge > _SpecialGaugeNum) ? _SpecialGaugeNum : _UseSpecialGauge;
		
		if(_UseSpecialGauge >= getSPWeapon().UseGauge)
		{
			SpecialChargeEffect.Effect.SetActive( true );
		}

	}


	/// <summary>
	/// ミッション中のプレイヤー衝突イベント
	/// </summary>
	/// <param name="_collision">_collision.</param>
	private void MissionPlayerCpllisionEvent_Enter(Collision _collision)
	{
		// While falling into a hole, hitting a wall-tagged object explodes 5 units above the
		// character and deactivates the character.
		if(HoleDeadFlag && _collision.gameObject.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_WALL) )
		{
			EffectObject.Create(EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL, CharacterTransform.position + new Vector3( 0f, 5f, 0f ) );

			SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 1f, false );

			GetGameObject().SetActive( false );
			return;
		}
		
		//衝突すればスピードが低下する
		if(_collision.gameObject.layer != LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT) &&
		   _collision.gameObject.layer != LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT) )
		{
			return;
		}
		
		//衝突オブジェクトがコンボネタオブジェクトかどうか
		if(_collision.gameObject.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO) )
		{
			return;
		}

		// Set by an up swipe, so the 45 frames after it are free of hit slowdown.
		if( CollisionAttackFrame > 0)
		{
			//エネミーとのあたり判定中は速度を減速しない
			return;
		}

		
		// Each counted hit removes one speed step, the same size as a down swipe. Speed does not
		// go below MinSpeed.
		float temp = (MaxSpeed - MinSpeed) / ( SpeedSplit * 1.0f );
		NowSpeed = Mathf.Max( NowSpeed - temp, MinSpeed );
	}

	private void MissionPlayerTriggerEvent_Enter(Collider _collider )
	{
		
	}

	/// <summary>
	/// 死亡時移動
	/// </summary>
	public void DeadMove()
	{
		Vector3 moveVec = new Vector3();

		// Moves the rig by the same vector as the character, so the camera keeps its relative
		// offset.
		moveVec.z = NowSpeed;
		MoveChara( moveVec );

		PlayerCameraParentObjectTransform.position += moveVec;

		// Decays 1% per call. 10 becomes about 3.66 after 100 calls.
		NowSpeed *= 0.99f;
		
		this.GetGameObject().GetComponent<Animator>().SetFloat( Animator.StringToHash( "Speed" ), NowSpeed );
		if( NowSpeed != 0 )
		{
			this.GetGameObject().GetComponent<Animator>().speed = (NowSpeed + 1) / 3f;
		}
	}

	/// <summary>
	/// ジャンプ開始
	/// </summary>
	private void JumpStartEvent()
	{
		// Runs when a jump starts; the running effect is hidden until landing.
		if(RunningEffect != null)
		RunningEffect.Effect.SetActive( false );
	}

	/// <summary>
	/// ジャンプ終了
	/// </summary>
	private void JumpFinishEvent()
	{
		// Landing costs one speed step, floored at MinSpeed.
		NowSpeed = Mathf.Max( NowSpeed - (MaxSpeed - MinSpeed ) / (SpeedSplit * 1f), MinSpeed );
		if(RunningEffect != null)
		RunningEffect.Effect.SetActive( true );
	}


	/// <summary>
	/// あな
	/// </summary>
	private void HoleCollisionEvent()
	{
		// Sets the flag that switches the update path and the wall-collision explosion.
		HoleDeadFlag = true;
	}


	/// <summary>
	/// 穴に落ちて死亡カメラアニメーション処理
	/// </summary>
	public bool HoleDeadCameraAnimation() 
	{
		// Each call tilts the pitch 1/30 of the way toward 70°. From 15°, the first call adds
		// about 1.83°.
		this.PlayerCameraParentObjectTransform.eulerAngles = this.PlayerCameraParentObjectTransform.eulerAngles + new Vector3( ( 70 - this.PlayerCameraParentObjectTransform.eulerAngles.x ) / 30f, 0f, 0f ); 

		// The counter is never reset, so every call from the fifth one on returns true.
		if( ++this.HoleDeadCameraAnimationFrame >= this.HoleDeadcameraAnimationCount )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// フィニッシュカメラアクションを行うかどうか
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void FinishCameraAction( System.Action callback )
	{
		// Stops PlayerCharacterUpdate from placing the camera before the coroutine takes over.
		FinishCameraActionSequence = true;
		// Runs on the TelmerioUtil singleton, which starts the coroutine because this class is not
		// itself the host.
		SingletonMonoBehaviour<TelmerioUtil>.Instance.StartCoroutine( CoroutionFinishCameraAction( callback ) );
	}

	private IEnumerator CoroutionFinishCameraAction(System.Action callback)
	{
		isPlayingFinishCameraAction = true;
		// Per-frame slices of the target offsets. At frame 30 the full offset is applied: pitch
		// 15+33=48 and yaw -129.
		Vector3 temp = FinishCameraActionGotoPositionTarget / 30f;
		Vector3 tempAngle = FinishCameraActionGotoEulerAngleTarget / 30f;
		while( FinishCameraActionFrame++ < 30)
		{
			PlayerCameraParentObjectTransform.position = CharacterTransform.GetChild(0).transform.position + new Vector3( 0f, 16f, -18f + CameraAnimationAdditionPoint ) + temp * (float)FinishCameraActionFrame;
			PlayerCameraParentObjectTransform.localEulerAngles = new Vector3( 15f, 0f, 0f ) + tempAngle * (float)FinishCameraActionFrame;
			
			if( Mathf.Abs( CameraAnimationAdditionPoint ) > 0f )
			{
				if( ( ++CameraAnimationCount % 3 ) == 0 )
				{
					if( CameraAnimationAdditionPoint < 0f )
					{
						CameraAnimationAdditionPoint = ( CameraAnimationAdditionPoint += 1f ) > 0f ? 0f : CameraAnimationAdditionPoint;
					}
					if( CameraAnimationAdditionPoint > 0f )
					{
						CameraAnimationAdditionPoint = ( CameraAnimationAdditionPoint -= 1f ) < 0f ? 0f : CameraAnimationAdditionPoint;
					}
				}
			}
			yield return null;
		}
		isPlayingFinishCameraAction = false;
		// The callback runs once, after the 30-frame move. The follow loop below ends once the
		// unit is destroyed.
		callback.Invoke();

		while(CharacterTransform != null)
		{
			// Keeps the full position offset (temp*30), but no longer sets the angles, so the
			// final rotation stays as the 30-frame move left it.
			PlayerCameraParentObjectTransform.position = CharacterTransform.GetChild(0).transform.position + new Vector3( 0f, 16f, -18f + CameraAnimationAdditionPoint ) + temp * (float)FinishCameraActionFrame;

			if( Mathf.Abs( CameraAnimationAdditionPoint ) > 0f )
			{
				if( ( ++CameraAnimationCount % 3 ) == 0 )
				{
					if( CameraAnimationAdditionPoint < 0f )
					{
						CameraAnimationAdditionPoint = ( CameraAnimationAdditionPoint += 1f ) > 0f ? 0f : CameraAnimationAdditionPoint;
					}
					if( CameraAnimationAdditionPoint > 0f )
					{
						CameraAnimationAdditionPoint = ( CameraAnimationAdditionPoint -= 1f ) < 0f ? 0f : CameraAnimationAdditionPoint;
					}
				}
			}
			yield return null;
		}

	}

}
