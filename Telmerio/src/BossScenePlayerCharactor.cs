/*
 * Moves the player around a boss on a ring and drives the camera that follows it.
 * PlayerCharacterUpdate strafes the player around AxisTargetCharacter or steps it toward or away
 * from it, then clamps it between BossMapData's inner and outer radii. Swipes give a fixed travel
 * budget in MoveDirection that each frame spends. A long-press drag sets PlayerMoveState, which
 * moves the player until TouchEventEnd resets it. A long press with no drag charges the special
 * gauge instead, and release fires it. setAxisTarget must be called before any update, because the
 * target is dereferenced without a null check.
 */
using UnityEngine;

public class BossScenePlayerCharactor : PlayerCharacterBase
{

	/// <summary>
	/// StartCameraUpdate copies this into StartCameraAnimationFrame on its first call.
	/// </summary>
	public static readonly int StartCameraFadeOutFrame = 15;
	
	/// <summary>
	/// The "Player" object; its y angle seeds SideMoveRotate and aims BossFinishCameraMove.
	/// </summary>
	private GameObject SideMoveObject = null;
	/// <summary>
	/// Only long-press drags in StationaryDelegate set a moving state; swipes leave it at STOP and
	/// move through LastInputDirection and MoveDirection instead.
	/// </summary>
	private BOSS_PLAYER_MOVESTATE PlayerMoveState = BOSS_PLAYER_MOVESTATE.STOP;
	/// <summary>
	/// Remaining swipe travel: degrees of orbit for side swipes, world units for forward or back
	/// swipes. Each moving frame subtracts from it, and a swipe ends once it reaches zero or below.
	/// </summary>
	private float MoveDirection = 0;

	private float MinimumMove_BackAndForth = 60;	//最小前後移動量
	/// <summary>
	/// Multiplies the per-frame orbit angle, so a side swipe lasts about this many frames when the
	/// radius from the world origin matches the radius to the target.
	/// </summary>
	private float MinimumMove_LeftAndRight = 30;	//最小左右移動量

	/// <summary>
	/// Set in TouchEventBegin; StationaryDelegate measures the drag from here.
	/// </summary>
	private Vector3 TouchStartPosition = Vector3.zero;
	/// <summary>
	/// Copied into NowSpeed when input starts, so setBossSpeed affects only later moves.
	/// </summary>
	private float BossMoveSpeed = 3;

	/// <summary>
	/// True once a long-press drag has started movement, so release stops it instead of firing the
	/// special.
	/// </summary>
	private bool isMoveTouch = false;
	private bool isSwipeInput = false;
	/// <summary>
	/// Set on drag release; the else branch in PlayerCharacterUpdate clears it on the next update,
	/// so it blocks swipe handling for exactly one frame.
	/// </summary>
	private bool InputSkip = false;
	/// <summary>
	/// Drag distance along an axis, in touch-point units, before a long press becomes movement.
	/// </summary>
	private int SwipeThreshold = 200;
	/// <summary>
	/// Extra camera height and pull-back at the outer radius.
	/// </summary>
	private float LimitHighCameraPosition = 8;

	private CmnSystem.DIRECTION LastInputDirection = CmnSystem.DIRECTION.NEWTRAL;
	private BossMap BossMapData = null;


	/// <summary>
	/// Centre of the orbit; it is dereferenced every update without a null check.
	/// </summary>
	private Charactor AxisTargetCharacter = null;

	/// <summary>
	/// Orbit angle in degrees; the radius clamps use it to re-place the player.
	/// </summary>
	private float SideMoveRotate = 0f;


	// Camera用の座標計算用変数群
	private int StartCameraAnimationFrame = 60;
	private bool StartCameraAnimationInitialized = false;
	/// <summary>
	/// Gates swipe input and StationaryDelegate until the opening fade ends.
	/// </summary>
	private bool StartCameraAnimationFinished = false;
	private Vector3 StartCameraMoveFinishPosition = new Vector3(0, 0, 0);
	private Vector3 StartCameraFinishEuler = new Vector3(0, 0, 0);
	private Vector3 StartCameraAnimationOneFrameAdditionVector = new Vector3(0, 0, 0);
	private Vector3 StartCameraAnimationOneFrameAdditionEuler = new Vector3(0, 0, 0);

	/// <summary>
	/// Not cleared by ResetMoveState, so it keeps choosing the idle re-aim direction after movement
	/// stops.
	/// </summary>
	private BOSS_PLAYER_MOVESTATE LastSideMove = BOSS_PLAYER_MOVESTATE.LEFTMOVE;
	private bool StartFadeOutTrigger = true;

	/// <summary>
	/// BossFinishCameraMove returns true only on the call that brings this to zero, the 45th.
	/// </summary>
	private int CameraAnimationInterval = 45;

	/// <summary>
	/// コンストラクタ。
	/// </summary>
	public BossScenePlayerCharactor(
		BossMap _map
		,int id
		, string name
		, string charaname
		, string parent
		, Vector3 point
		, MapEffecter effecter
		, int isMultiPlay = 0
		) : base(
			id
			, name
			, charaname
			, parent
			, point
			, effecter
			, isMultiPlay
			)
	{

		////////////////////////// ４分岐用 //////////////////////////////
		// 移動速度の初期値
		MinSpeed = 0f;
		// GameObject.Find returns null when "Player" is missing, so this line then throws.
		PlayerCamera = GameObject.Find("Player").transform.FindChild("MyPlayer").transform.FindChild("Camera").GetComponent<Camera>();
		PlayerCamera.farClipPlane = 10000.0f;

		// Inserts a new parent between the camera and its old parent at the camera's position,
		// then zeroes the camera's local pose so all camera motion goes through
		// PlayerCameraParentObjectTransform.
		PlayerCameraParentObject = new GameObject ();
		PlayerCameraParentObject.name = "PlayerCameraParentObject";
		PlayerCameraParentObjectTransform = PlayerCameraParentObject.transform;
		PlayerCameraParentObjectTransform.parent = PlayerCamera.transform.parent;
		PlayerCameraParentObjectTransform.position = PlayerCamera.transform.position;
		PlayerCamera.transform.parent = PlayerCameraParentObjectTransform;
		PlayerCamera.transform.localPosition = Vector3.zero;
		PlayerCamera.transform.localEulerAngles = Vector3.zero;

		SideMoveObject = GameObject.Find("Player");



		//アニメーションパラメータ設定
		this.GetGameObject().GetComponent<Animator>().SetBool(Animator.StringToHash("IsRun"), true);

		BossMapData = _map;

		// 必殺技の溜め演出は身体の中央に表示する
		SpecialChargeEffect.Effect.transform.localPosition = new Vector3( 0f, 0f, 0f);
		// The charge effect sits at the body centre at 30% scale.
		SpecialChargeEffect.Effect.transform.localScale = new Vector3( 0.3f, 0.3f, 0.3f );

		//左右移動の基準角度はMine/Playerのインスタンス作成時にSideMoveObjectがもっていた角度にする
		SideMoveRotate = SideMoveObject.transform.eulerAngles.y;


		// The far clip plane ends at 10500.
		PlayerCamera.farClipPlane += 500;
		// Together with MinSpeed, this starts the player at rest.
		NowSpeed = 0;
	}


	// ボスから引っ張って来た関数 ///////////////////////////////////
	// ゲーム開始時にターゲットを更新する関数 ///////////////////////////////////
	public void setAxisTarget( Charactor _target )
	{
		AxisTargetCharacter = _target;
	}

	/// <summary>
	/// プレイヤーがどこを目標にしているスクリプトを取得する。
	/// </summary>
	public Charactor getAxisTarget()
	{
		return(AxisTargetCharacter);
	}


	/// <summary>
	/// Takes effect on the next swipe or drag, since NowSpeed is copied only when input starts.
	/// </summary>
	public void setBossSpeed( float _speed )
	{
		BossMoveSpeed = _speed;
	}

	/// <summary>
	/// Overrides the angle the constructor read, which the radius clamps use when re-placing the
	/// player.
	/// </summary>
	public void setDefaultSidemoveRotate( float _default )
	{
		SideMoveRotate = _default;
	}
	// ボスから引っ張って来た関数 ここまで /////////////////////////////////



	protected override void ForcedRemovalUpdate(Vector3 _moveVector)
	{
		// Bossと戦闘中にプレイヤーの移動が阻害された場合に通る関数
		CameraUpdate();
	}



	/// <summary>
	/// プレイヤーのアップデート(毎フレーム呼ばれる)
	/// </summary>
	protected override void PlayerCharacterUpdate()
	{
		//走行エフェクトを非表示に
		if (RunningEffect != null) {
			// Hidden every frame and re-shown only by the movement branches below, so it shows
			// only on frames the player moves.
			RunningEffect.Effect.SetActive(false);
		}

		// A dead player gets no input, camera or movement update.
		if (this.GetStatus().LifePoint <= 0) {
			return;
		}
		
		//▼▼▼タッチ入力がスワイプだった時は移動
		CmnSystem.INPUTSTATUS _inputStatus = cmnSystem.GetInputStatus ();
		// Swipes count only after the opening fade and when no drag was just released. Any frame
		// that fails this test clears InputSkip.
		if ( StartCameraAnimationFinished && InputSkip == false && _inputStatus == CmnSystem.INPUTSTATUS.SWIPE) {

			//▼▼▼左向きスワイプ
			if(cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.LEFT ){
				LastInputDirection = CmnSystem.DIRECTION.LEFT;
				LastSideMove = BOSS_PLAYER_MOVESTATE.LEFTMOVE;
				NowSpeed = BossMoveSpeed;
				//▼▼▼スワイプ方向によってXZの移動方向決定
				float _circ = ( Vector3.zero - CharacterTransform.position).magnitude * 2f * Mathf.PI;
				float _speedRate = NowSpeed / _circ  * 360f;
				MoveDirection = MinimumMove_LeftAndRight * _speedRate;
				isSwipeInput = true;
				//▲▲▲左向きスワイプ

				//▼▼▼右向きスワイプ
			} else if(cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.RIGHT ){
				LastInputDirection = CmnSystem.DIRECTION.RIGHT;
				LastSideMove = BOSS_PLAYER_MOVESTATE.RIGHTMOVE;
				NowSpeed = BossMoveSpeed;
				//▼▼▼スワイプ方向によってXZの移動方向決定
				float _circ = ( Vector3.zero - CharacterTransform.position).magnitude * 2f * Mathf.PI;
				float _speedRate = NowSpeed / _circ  * 360f;
				MoveDirection = MinimumMove_LeftAndRight * _speedRate;
				isSwipeInput = true;
				//▲▲▲右向きスワイプ

				//▼▼▼奥向きスワイプ
			} else if(cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.UP ){
				NowSpeed = BossMoveSpeed;
				LastInputDirection = CmnSystem.DIRECTION.UP;
				// Up and down share a positive budget of 60 units, which is 20 frames at speed 3;
				// the movement code turns the player around for DOWN.
				MoveDirection = MinimumMove_BackAndForth;

				isSwipeInput = true;
				//▲▲▲奥向きスワイプ

				//▼▼▼手前向きスワイプ
			} else if(cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.DOWN ){
				NowSpeed = BossMoveSpeed;
				LastInputDirection = CmnSystem.DIRECTION.DOWN;
				MoveDirection = MinimumMove_BackAndForth;
				isSwipeInput = true;
				//▲▲▲手前向きスワイプ
			}
			//▲▲▲タッチ入力がスワイプだった時

		} else {
			
			//▼▼▼何もしない
			InputSkip = false;
			//▲▲▲何もしない
		}
		//▲▲▲タッチ入力がスワイプだった時は移動

		if (this.NowUseDirectAttackWeapon != null
			&& this.isDirectAttack == false
			&& this.isDirectAttackInterval == true
			&& this.LastInputDirection == CmnSystem.DIRECTION.UP) {
			// Calls ReturnCancelAttack on a direct-attack weapon that is between attacks after a
			// forward swipe.
			Weapon _weapon = this.NowUseDirectAttackWeapon;
			if (_weapon is DirectAttackWeapon) {
				(_weapon as DirectAttackWeapon).ReturnCancelAttack();
			}
		}

		// Forced removal cancels every movement except a forward drag.
		if(this.isForcedRemoval == true && PlayerMoveState != BOSS_PLAYER_MOVESTATE.FRONTMOVE){
			ResetMoveState();
		}

		
		//▼▼▼カメラ毎フレーム演算処理
		CameraUpdate();
		//▲▲▲カメラ毎フレーム演算処理


		// 向いている方向ベクトル算出
		bool motion_aim = false;
		// Both vectors are flattened so only the horizontal angle to the target counts.
		Vector3 myForward = CharacterTransform.TransformDirection( Vector3.forward );
		// y成分を0に
		myForward.y = 0f;

		// Playerから見たBossの方向ベクトルを算出
		Vector3 dirToTarget = AxisTargetCharacter.CharacterTransform.position - CharacterTransform.position;

		// y成分を0に
		dirToTarget.y = 0f;


		//向いている方向とターゲット方向の角度を求める
		if( PlayerMoveState == BOSS_PLAYER_MOVESTATE.STOP
			&& MoveDirection <= 0
			&& Mathf.Abs(Vector3.Angle( myForward, dirToTarget )) > 1f )
		{
			// motion_aim stops the later Speed write from overwriting this.
			Anim.SetFloat("Speed", 1f);

			if (isDirectAttack == false) {
				// Turns 5° a frame back toward the target. A left strafe ends with the model at
				// −90°, which LEFTMOVE's +5 undoes in 18 frames; a right strafe uses the opposite
				// signs.
				CharacterTransform.localEulerAngles
						+= new Vector3(
							0
							,(LastSideMove == BOSS_PLAYER_MOVESTATE.LEFTMOVE) ? 5 : -5
							,0);

				motion_aim = true;
			}
		}

		//回転完了したら停止
		else
		{
			//ターゲットの方向を見る
			CharacterTransform.LookAt(
					new Vector3(
						AxisTargetCharacter.CharacterTransform.position.x
						, CharacterTransform.position.y
						, AxisTargetCharacter.CharacterTransform.position.z
						)
			);

			//▼▼▼Boss横移動処理
			// ------------------------------------------------------------------
			if ( isDirectAttack == false
				&& (PlayerMoveState == BOSS_PLAYER_MOVESTATE.LEFTMOVE
				|| PlayerMoveState == BOSS_PLAYER_MOVESTATE.RIGHTMOVE
				|| (MoveDirection > 0 &&
			    	(LastInputDirection == CmnSystem.DIRECTION.LEFT || LastInputDirection == CmnSystem.DIRECTION.RIGHT)) ))
			{
				//移動走行エフェクトを表示に
				if (RunningEffect != null) {
					RunningEffect.Effect.SetActive(true);
				}

				//▼▼▼指定の方向から、回転量を求める
				float _circ = ( AxisTargetCharacter.CharacterTransform.position - CharacterTransform.position).magnitude * 2f * Mathf.PI;
				float _speedRate = NowSpeed / _circ  * 360f;
				if(PlayerMoveState == BOSS_PLAYER_MOVESTATE.RIGHTMOVE || LastInputDirection == CmnSystem.DIRECTION.RIGHT){
					_speedRate *= -1f; //▲▲▲回転の向きの入れ替え
				}
				SideMoveRotate += _speedRate;
				// Only negative angles are wrapped; Quaternion.Euler accepts values above 360.
				if(SideMoveRotate < 0f) SideMoveRotate = 360f + SideMoveRotate;
				//▲▲▲指定の方向から、回転量を求める

				//▼▼▼回転を加算する
				CharacterTransform.RotateAround(
					AxisTargetCharacter.CharacterTransform.position
					, Vector3.up
					, _speedRate
				);

				//カメラ軸をプレイヤーに合わせる
				PlayerCameraParentObjectTransform.RotateAround(
					AxisTargetCharacter.CharacterTransform.position
					, Vector3.up
					, _speedRate
					);
				//▼▼▼プレイヤー側のY軸が加算された分を正面に向かわせる
				if(PlayerMoveState == BOSS_PLAYER_MOVESTATE.RIGHTMOVE || LastInputDirection == CmnSystem.DIRECTION.RIGHT){
					// LookAt has just faced the target, so a ±90° turn faces the direction of
					// travel. The player and the camera parent are rotated by the same angle, so
					// the camera keeps its offset.
					CharacterTransform.localEulerAngles += new Vector3(0f, 90f, 0); //右側が前
				} else {
					CharacterTransform.localEulerAngles += new Vector3(0f, -90f, 0); //左側が前
				}
				//▲▲▲プレイヤー側のY軸が加算された分を正面に向かわせる
				MoveDirection = MoveDirection - Mathf.Abs(_speedRate);
				// Drag movement is not ended here; it goes on until touch release or a clamp.
				if(isSwipeInput == true && MoveDirection <= 0){
					ResetMoveState();
				}
			}
			//▲▲▲Boss横移動処理
			
			//▼▼▼Boss奥、手前移動処理
			if ( isDirectAttack == false
				&& ( PlayerMoveState == BOSS_PLAYER_MOVESTATE.FRONTMOVE
				|| PlayerMoveState == BOSS_PLAYER_MOVESTATE.BACKMOVE
				|| (MoveDirection > 0 &&
			    	(LastInputDirection == CmnSystem.DIRECTION.UP || LastInputDirection == CmnSystem.DIRECTION.DOWN)) ))
			{
				//移動走行エフェクトを表示に
				if (RunningEffect != null) {
					RunningEffect.Effect.SetActive(true);
				}

				if(PlayerMoveState == BOSS_PLAYER_MOVESTATE.BACKMOVE || LastInputDirection == CmnSystem.DIRECTION.DOWN){
					// Turning 180° makes the call below, which always gets a forward z of
					// NowSpeed, run while facing away from the target.
					CharacterTransform.localEulerAngles += new Vector3(0f, -180f, 0);
				}
				MoveChara( new Vector3(0f, 0f, NowSpeed) );
				MoveDirection = MoveDirection - NowSpeed;
				if(isSwipeInput == true && MoveDirection <= 0){
					ResetMoveState();
				}
			}
			//▲▲▲Boss奥、手前移動処理
		}
		//▲▲▲移動処理


		//▼▼▼移動制限処理
		Vector3 _targetPosition = new Vector3(AxisTargetCharacter.CharacterTransform.position.x, 0, AxisTargetCharacter.CharacterTransform.position.z);
		Vector3 _myPosition = new Vector3(CharacterTransform.position.x, 0, CharacterTransform.position.z);
		float distance = Mathf.Abs( (_targetPosition - _myPosition).magnitude );
		
		//内回りの制限
		if(distance < BossMapData.inCircleRadius){
			ResetMoveState();
			// Re-places the player on the inner radius rounded up (12.3 → 13) at the stored
			// SideMoveRotate angle, not its current bearing. The player's y is kept because the
			// offset is rotated only about the y axis.
			CharacterTransform.position = _targetPosition + Quaternion.Euler(0, SideMoveRotate, 0 ) * new Vector3(0, CharacterTransform.position.y, Mathf.CeilToInt(BossMapData.inCircleRadius));
			ResetForcedRemoval();
		}

		//外回りの制限
		if(distance > BossMapData.outCircleRadius){
			ResetMoveState();
			// Rounding down (40.7 → 40) puts the player just inside the outer radius.
			CharacterTransform.position = _targetPosition + Quaternion.Euler(0, SideMoveRotate, 0 ) * new Vector3(0, CharacterTransform.position.y, Mathf.FloorToInt(BossMapData.outCircleRadius));
			ResetForcedRemoval();
		}
		//▲▲▲移動制限処理

		//▼▼▼自機アニメーション処理
		if( motion_aim == false){
			GetGameObject().GetComponent<Animator>().SetFloat(Animator.StringToHash("Speed"), NowSpeed);
		}
		if(NowSpeed != 0){
			// Speed 3 gives an Animator speed of 1.33 and speed 2 gives 1; at zero the last value
			// stays.
			GetGameObject().GetComponent<Animator>().speed = (NowSpeed + 1f) / 3f;
		}
		//▲▲▲自機アニメーション処理
	}



	/// <summary>
	/// 移動状態を初期化する
	/// </summary>
	private void ResetMoveState()
	{
		//▼▼▼動きに関する情報をすべて初期化-
		isMoveTouch = false;
		isSwipeInput = false;
		NowSpeed = 0f;
		MoveDirection = 0f;
		PlayerMoveState = BOSS_PLAYER_MOVESTATE.STOP;
		// With MoveDirection and LastInputDirection cleared, neither movement branch matches on
		// the next frame.
		LastInputDirection = CmnSystem.DIRECTION.NEWTRAL;
		//▲▲▲動きに関する情報をすべて初期化-
	}

	/// <summary>
	/// カメラ位置の毎フレーム更新
	/// </summary>
	public void CameraUpdate()
	{

		//▼▼▼縦軸のカメラ操作
		Vector3 _axisTarget = new Vector3(0, AxisTargetCharacter.NonMovedPositionCenterObject.transform.position.y, 0 );

		// 円形エリアの内外半径とプレイヤーの距離から、カメラの引きと高さを変える
		float _axisRadiusDistanceRate = (CharacterTransform.position.magnitude - BossMapData.inCircleRadius) / ( BossMapData.outCircleRadius - BossMapData.inCircleRadius );
		// Normalises the distance from the world origin across the ring. With radii 10 and 30 and
		// the player at 20, this gives 0.5, a height change of 4, and an offset of (0, 14, −19).
		// The result is clamped to 0 to 1.
		_axisRadiusDistanceRate = (_axisRadiusDistanceRate > 1f) ? 1f : _axisRadiusDistanceRate;
		_axisRadiusDistanceRate = (_axisRadiusDistanceRate < 0f) ? 0f : _axisRadiusDistanceRate;

		float _cameraPositionDiff = LimitHighCameraPosition * _axisRadiusDistanceRate;

		// The offset is rotated by the parent's current localRotation, which the LookAt below set
		// on the previous call.
		PlayerCameraParentObjectTransform.position =
			CharacterTransform.position
			+ (PlayerCameraParentObjectTransform.localRotation * new Vector3(0, 10 + _cameraPositionDiff, -15 - _cameraPositionDiff));
		
		//カメラをターゲットへ向ける
		PlayerCameraParentObjectTransform.LookAt ( _axisTarget );
	}

	// start演出開始時のフェード処理の補助関数
	/// <returns>Trueなら終了</returns>
	public bool StartCameraUpdate(Vector3 _startPosition, GameObject _sceneFadePlate)
	{
		// Runs the full player update first, so the player can re-aim and move while the fade
		// plays.
		PlayerCharacterUpdate();

		CameraUpdate();

		//アニメーション初回なら、数値の初期化処理
		if (StartCameraAnimationInitialized == false) {
			// Replaces the field's initial 60 with the fade length.
			StartCameraAnimationFrame = StartCameraFadeOutFrame;
			StartCameraAnimationInitialized = true;
		}

		// Alpha falls from 1 to 0 over StartCameraFadeOutFrame calls. With 15 it reaches 0 on the
		// 15th call, which unlocks swipe input and long presses. The decrement below runs only
		// once the fade has ended.
		if (StartFadeOutTrigger){
			--StartCameraAnimationFrame;
			float _alpha = StartCameraAnimationFrame * 1f
						  / (StartCameraFadeOutFrame * 1f);

			// The plate stays black and only its alpha changes.
			_sceneFadePlate.renderer.material.color = new Color(0, 0, 0, _alpha);
			if (_alpha <= 0 ) {
				StartFadeOutTrigger = false;
				StartCameraAnimationFinished = true;
			}
		}

		if (StartFadeOutTrigger == false) {
			StartCameraAnimationFrame--;
		}

		// Returns true on every call after the fade has ended.
		return(StartCameraAnimationFinished);
	}


	/// <summary>
	/// Eases the camera toward a point beside the player and returns true once, on the 45th call.
	/// </summary>
	public bool BossFinishCameraMove(){


		//▼▼▼三人称一人称Canmera位置-
		Vector3 _nextFrameCameraPosition
			= CharacterTransform.position
			+ Quaternion.Euler(
				new Vector3(
					0,
					SideMoveObject.transform.localEulerAngles.y + CharacterTransform.localEulerAngles.y,
					0
				)
			)
			* new Vector3(10, 1, 10);

		// Closes 1/20 of the gap each call, so after 45 calls the camera is about 1−0.95^45 ≈ 90%
		// of the way there.
		PlayerCameraParentObjectTransform.position += ( _nextFrameCameraPosition - PlayerCameraParentObjectTransform.position ) / 20 ;
		// Keeps the camera at height 2 or above.
		if(PlayerCameraParentObjectTransform.position.y < 2){
			PlayerCameraParentObjectTransform.position = new Vector3(PlayerCameraParentObjectTransform.position.x, 2,PlayerCameraParentObjectTransform.position.z);
		}

		PlayerCameraParentObjectTransform.LookAt( CharacterTransform.position + new Vector3(0, 10, 0) );
		//▲▲▲三人称一人称Canmera位置-

		return (  ( --CameraAnimationInterval ) == 0 )? true : false;
	}
	
	public void PlayAnimationBossFinish()
	{
		// PlayerCharacterUpdate overwrites this speed on any frame where NowSpeed is not zero.
		Anim.speed = 0.3f;
		Anim.SetTrigger("SpecialAttack");
	}

	public override void TouchEventBegin()
	{
		TouchStartPosition = cmnSystem.GetTouchPoint();
	}
	
	public override void TouchEventEnd()
	{
		// A drag move stops on release, and InputSkip keeps the next update from reading a SWIPE
		// status.
		if(isMoveTouch){
			ResetMoveState();
			InputSkip = true;
		}
		else{
			SpecialWeaponBase _weapon = getSPWeapon();
			//溜めたゲージが必殺技の使用量に達していれば必殺技を発動する
			if(_weapon.UseGauge <= _UseSpecialGauge){
				this._useSpecialWeaponIndex = 0;
				SpecialUseEffect.Effect.SetActive(false);
				// Turning the effect off and back on re-enables it even if it was already active.
				SpecialUseEffect.Effect.SetActive(true);
			}
			_UseSpecialGauge = 0;
			SpecialChargeEffect.Effect.SetActive(false);
		}
	}

	public override void StationaryDelegate(){

		// Long presses do nothing until the opening fade has finished.
		if ( StartCameraAnimationFinished == false){
			return;
		}
		//ブースト移動か、必殺武器のゲージ増加かを選択できる処理
		// 移動中でなく、直接攻撃中でも行動停止中でもないならば。
		if (isMoveTouch == false
			&& isSwipeInput == false
			&& isDirectAttack == false
			&& isActionStop == false) {
			// The gap is start minus current: from (500,300) to (250,320) it is (250,−20). That is
			// mostly horizontal and over 200, so it gives RIGHTMOVE. A positive y gap gives
			// BACKMOVE.
			Vector3 _gapPosition = TouchStartPosition - cmnSystem.GetTouchPoint();
			if (LongTapMoveActive == true && Mathf.Abs(_gapPosition.x) > Mathf.Abs(_gapPosition.y)
				&& Mathf.Abs(_gapPosition.x) > SwipeThreshold) {
				//▼▼▼横移動
				isMoveTouch = true;
				// Starting a move discards any charge built up so far.
				_UseSpecialGauge = 0;
				SpecialChargeEffect.Effect.SetActive(false);
				NowSpeed = BossMoveSpeed;

				//▼▼▼タッチ入力によって横移動向きを見分ける
				if (_gapPosition.x > 0 && PlayerMoveState == BOSS_PLAYER_MOVESTATE.STOP) {
					PlayerMoveState = LastSideMove = BOSS_PLAYER_MOVESTATE.RIGHTMOVE;
				} else {
					PlayerMoveState = LastSideMove = BOSS_PLAYER_MOVESTATE.LEFTMOVE;
				}
				//▲▲▲タッチ入力によって横移動向きを見分ける
				//▲▲▲横移動
			} else if (LongTapMoveActive == true && Mathf.Abs(_gapPosition.y) > SwipeThreshold) {
				//▼▼▼奥移動、手前移動
				isMoveTouch = true;
				_UseSpecialGauge = 0;
				SpecialChargeEffect.Effect.SetActive(false);
				NowSpeed = BossMoveSpeed;
				if (_gapPosition.y < 0 && PlayerMoveState == BOSS_PLAYER_MOVESTATE.STOP) {
					PlayerMoveState = BOSS_PLAYER_MOVESTATE.FRONTMOVE;
				} else {
					PlayerMoveState = BOSS_PLAYER_MOVESTATE.BACKMOVE;
				}
				//▲▲▲奥移動、手前移動
			} else {
				//▼▼▼通常必殺ゲージ増加処理
				_UseSpecialGauge += _UseSpecialGaugeChargeSpeed;
				// The charge is capped at _SpecialGaugeNum.
				_UseSpecialGauge = (_UseSpecialGauge > _SpecialGaugeNum) ? _SpecialGaugeNum : _UseSpecialGauge;
				// Once the charge covers the cost, StartRangeUp runs on every further call. The
				// weapon must be a SpecialWeaponBase_TargetMulti, because the as cast yields null
				// otherwise.
				if (_UseSpecialGauge >= getSPWeapon().UseGauge) {
					(getSPWeapon() as SpecialWeaponBase_TargetMulti).StartRangeUp();
					SpecialChargeEffect.Effect.SetActive(true);
				}
				//▲▲▲通常必殺ゲージ増加処理
			}
		}
	}

	/// <summary>
	/// Does nothing on death; PlayerCharacterUpdate already stops at zero life.
	/// </summary>
	protected override void PlayerDeadDelegate(Charactor _chara)
	{

	}

	/// <summary>
	/// STOP is the resting state; only long-press drags set the other values.
	/// </summary>
	private enum BOSS_PLAYER_MOVESTATE : int
	{
		STOP = 0,
		FRONTMOVE = 1,
		BACKMOVE = 2,
		LEFTMOVE = 3,
		RIGHTMOVE = 4,
	}
}
