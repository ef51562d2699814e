/*
 * Drives the hunting-battle player. Each update reads swipe input to orbit the character around
 * the world origin for a fixed number of frames, turn it 180 degrees, or start a direct attack
 * with an enlarged hit box, and it turns a camera parent object by the same step. The constructor
 * reparents the scene camera under that parent, and every camera routine here (the 315-frame
 * intro, the boss-finish shot and the self-death shot) moves only the parent. InitStartCamera must
 * run before StartCameraUpdate, and input stays blocked until the intro has finished. Touch
 * release and hold drive the special gauge, and collisions apply damage, knockback and gauge gain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HuntingBattlePlayerCharacter : PlayerCharacterBase
{
	/// <summary>
	/// Factor applied to the direct-attack box collider while the attack runs; the size saved in
	/// DirectAttackSize is restored when the attack ends.
	/// </summary>
	private static readonly float WeaponColSize = 2;

	private const HANTING_PLAYER_STATE LastSideMove = HANTING_PLAYER_STATE.LEFT_TARN;
	private GameObject SideMoveObject;
	private HANTING_PLAYER_STATE PlayerMoveState;
	/// <summary>
	/// Half-width in degrees of the horizontal cone that PlayerVision accepts.
	/// </summary>
	private float MAX_Angle = 60f;
	int SwipeThreshold = 100;
	private float RotateSpeed;
	private float PlayerRotate;
	float LimitHighCameraPosition = 8f;

	/// <summary>
	/// Frames a left or right swipe keeps rotating, so the total turn is this times PlayerRotate,
	/// e.g. 15 × 4 = 60 degrees.
	/// </summary>
	int RotateFrame = 15;
	/// <summary>
	/// Final camera position and look target of the intro, set by InitStartCamera and applied again
	/// by ResetCamera.
	/// </summary>
	Vector3 Campos = Vector3.zero, LookPos = Vector3.zero;
	/// <summary>
	/// Length in frames of the intro camera script; StartCameraUpdate counts
	/// StartCameraAnimationFrame down from it, and every phase boundary is an offset from it.
	/// </summary>
	private static int FrameMax = 315;
	public int StartCameraAnimationFrame = FrameMax;
	public static readonly int StartCameraFadeOutFrame = 20;
	bool StartFadeOutTrigger = true;
	float RotateAngle = 6f;
	int StartRotateFrame = 80;
	/// <summary>
	/// Per-frame displacement that the intro subtracts from the camera position; each phase
	/// recomputes it as a distance divided by the phase length.
	/// </summary>
	Vector3 MovePower = Vector3.zero;
	Vector3 LastCamPos = Vector3.zero;
	EffectObject DirectAttackEffect;

	/// <summary>
	/// InputSkip makes the next update ignore input once, and the else branch of the input check
	/// clears it again.
	/// </summary>
	bool isSwipeInput,InputSkip;
	int AutoSwitch;
	int Frame;
	bool isRotate,isSideStep;
	CmnSystem.DIRECTION LastInputDirection;
	bool isMoveTouch;
	BossMap BossMapData;
	/// <summary>
	/// Number of calls to BossFinishCameraMove and SelfDeadCameraMove before each of them reports
	/// done.
	/// </summary>
	int CameraAnimationInterval = 45;
	int SelfDeadCameraAnimationInterval = 60;
	
	//各ジャッジ
	BoxCollider DirectAttackCol;
	/// <summary>
	/// Collider size before any enlargement, restored when the direct attack ends.
	/// </summary>
	Vector3 DirectAttackSize;

	/// <summary>
	/// Spawn point; its z offsets every intro camera position and target.
	/// </summary>
	Vector3 CreatePoint;

	bool StartCameraAnimationInitialized;
	bool StartCameraAnimationFinished;
	Vector3 StartCameraMoveFinishPosition;
	Vector3 StartCameraFinishEuler;
	Vector3 StartCameraAnimationOneFrameAdditionVector;
	Vector3 StartCameraAnimationOneFrameAdditionEuler;

	public HuntingBattlePlayerCharacter(BossMap _map, int id, string name, string charaname, string parent, UnityEngine.Vector3 point, MapEffecter effecter, int isMultiPlay = 0)
		: base(id, name, charaname, parent, point, effecter, isMultiPlay)
	{
		// The camera is placed under a new parent object at the origin with zero local position
		// and angles, so from here on the parent's transform alone sets the view.
		PlayerCamera = GameObject.Find("Player").transform.FindChild("MyPlayer").transform.FindChild("Camera").GetComponent<Camera>();
		PlayerCamera.farClipPlane = 10000;
		
		PlayerCameraParentObject = new GameObject();
		
		PlayerCameraParentObject.name = "PlayerCameraParentObject";
		PlayerCameraParentObjectTransform = PlayerCameraParentObject.transform;

		PlayerCameraParentObjectTransform.parent = PlayerCamera.transform.parent;
		PlayerCameraParentObjectTransform.position = Vector3.zero;
		PlayerCameraParentObjectTransform.Rotate(Vector3.zero);
		PlayerCamera.transform.parent = PlayerCameraParentObjectTransform;

		
		PlayerCamera.transform.localPosition = Vector3.zero;
		PlayerCamera.transform.localEulerAngles = Vector3.zero;
		SideMoveObject = GameObject.Find("Player");

		BossMapData = _map;


		DirectAttackEffect = new EffectObject(EffectObject.EFFECT_TYPE.SPEEDUP, GetGameObject(), new Vector3(0, 7, 14 + point.z));
		DirectAttackEffect.Effect.SetActive(false);
		DirectAttackEffect.Effect.transform.localScale = new Vector3(8, 8, 8);
		PlayerCamera.farClipPlane += 500f;

		PlayerMoveState = HANTING_PLAYER_STATE.STOP;
		NowSpeed = 0f;
		CreatePoint = point;

		// All BoxColliders on the player object and its children are collected, and the last one
		// in the list becomes the direct-attack hit box; at least one must exist, because its size
		// is read below.
		List<BoxCollider> WhitchBox = new List<BoxCollider>();
		CmnSystem.getTypeComponentFromAllChildAndObject<BoxCollider>(GetGameObject(), ref WhitchBox);
		foreach (BoxCollider item in WhitchBox)
		{
			DirectAttackCol = item;
		}

		
		DirectAttackSize = DirectAttackCol.size;

	}



	public int GetFrame()
	{

		return RotateFrame;
	}
	public void setRotateSpeed(float _speed)
	{
		PlayerRotate = _speed;
	}
	public Vector3 GetCreatePoint()
	{
		return CreatePoint;
	}

	protected override void ForcedRemovalUpdate(Vector3 _moveVector)
	{
		CameraUpdate(0);
	}

	/// <summary>
	/// Movement states. A left or right turn still accepts a new swipe, which restarts the turn,
	/// while TARN_AROUND and DIRECT_ATTACK block input until ResetMoveState returns the state to
	/// STOP.
	/// </summary>
	enum HANTING_PLAYER_STATE
	{
		STOP,
		TARN_AROUND,
		RIGHT_TARN,
		LEFT_TARN,
		DIRECT_ATTACK
	}

	/// <summary>
	/// Runs every frame: does nothing once life is zero, otherwise handles swipes, advances the
	/// rotation and ends a finished direct attack.
	/// </summary>
	protected override void PlayerCharacterUpdate()
	{

		if (GetStatus().LifePoint <= 0)
		{
			//死んだらなんもしない
			return;
		}

		//character move
		CmnSystem.INPUTSTATUS inputStatus = cmnSystem.GetInputStatus();

		
		// Input is read only after the intro, when no skip is pending and no 180-degree turn or
		// direct attack is running; any other case clears InputSkip instead, so a skip lasts
		// exactly one update.
		if(StartCameraAnimationFinished && !InputSkip && PlayerMoveState != HANTING_PLAYER_STATE.TARN_AROUND&& PlayerMoveState != HANTING_PLAYER_STATE.DIRECT_ATTACK)
		{
			GetGameObject().GetComponent<Animator>().SetFloat("Speed", 1);
			if (inputStatus == CmnSystem.INPUTSTATUS.SWIPE)
			{
				if (cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.LEFT)
				{
					LastInputDirection = CmnSystem.DIRECTION.LEFT;
					PlayerMoveState = HANTING_PLAYER_STATE.LEFT_TARN;
					RotateSpeed = PlayerRotate * -1;

					isSwipeInput = true;
					Frame = GetFrame();
					isRotate = true;
					
				}
				else if (cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.RIGHT)
				{
					LastInputDirection = CmnSystem.DIRECTION.RIGHT;
					PlayerMoveState = HANTING_PLAYER_STATE.RIGHT_TARN;
					RotateSpeed = PlayerRotate;

					isSwipeInput = true;
					Frame = GetFrame();
					isRotate = true;
					
				}
				else if (cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.DOWN)
				{ //時間ない人用に180°回転できるようにしとこ
					LastInputDirection = CmnSystem.DIRECTION.DOWN;
                    PlayerMoveState = HANTING_PLAYER_STATE.TARN_AROUND;
					// 12 degrees per frame for 15 frames gives the 180-degree turn.
					RotateSpeed = 12f;

					isSwipeInput = true;
					Frame = 15;
					isRotate = true;
					
				}
				else if (cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.UP)
				{
					GetGameObject().GetComponent<Animator>().SetFloat("Speed", 0);



					// When the weapon fires, the effect is switched off and on to restart it and
					// the hit box grows by WeaponColSize; the state becomes DIRECT_ATTACK either
					// way, which blocks further input.
					if (UseDirectAttackWeapon())
					{
						//character model with effect
						DirectAttackEffect.Effect.SetActive(false);
						DirectAttackEffect.Effect.SetActive(true);

						DirectAttackCol.size *= WeaponColSize;

						
						RotateSpeed = 0f;
					}
					
					
					PlayerMoveState = HANTING_PLAYER_STATE.DIRECT_ATTACK;
					LastInputDirection = CmnSystem.DIRECTION.UP;
					isSwipeInput = true;
					
				}


			}
		}
		else
		{
			InputSkip = false;
		}

		
		// The camera parent orbits the origin by the same step the character uses below, so the
		// view turns together with the character.
		CameraUpdate(RotateSpeed);

		if (isRotate && !isDirectAttack)
		{
			// Orbits the character about the world Y axis through the origin, not about its own
			// pivot; when Frame reaches zero, ResetMoveState stops both rotations.
			CharacterTransform.RotateAround(Vector3.zero, Vector3.up, RotateSpeed);
			Frame--;
			if (Frame <= 0)
			{
				ResetMoveState();
			}
		}
		

		if (NowUseDirectAttackWeapon != null && !isDirectAttack && isDirectAttackInterval && LastInputDirection == CmnSystem.DIRECTION.UP && NowUseDirectAttackWeapon is DirectAttackWeapon)
		{
			(NowUseDirectAttackWeapon as DirectAttackWeapon).ReturnCancelAttack();
		}
		// A direct attack ends once there is no weapon or the weapon can be used again; the hit
		// box returns to its saved size before the state is cleared.
		if (PlayerMoveState == HANTING_PLAYER_STATE.DIRECT_ATTACK && LastInputDirection == CmnSystem.DIRECTION.UP && isSwipeInput )
		{
			if (NowUseDirectAttackWeapon == null || NowUseDirectAttackWeapon.CanUseFlag)
			{
				DirectAttackCol.size = DirectAttackSize;
				ResetMoveState();
			}
		}

		
	}

	/// <summary>
	/// Returns every movement flag to idle and sets RotateSpeed to zero, which also stops
	/// CameraUpdate from turning the camera.
	/// </summary>
	private void ResetMoveState()
	{
		isMoveTouch = false;
		NowSpeed = 0f;
		RotateSpeed = 0f;
		AutoSwitch = 0;
		isSwipeInput = false;
		isRotate = false;
		PlayerMoveState = HANTING_PLAYER_STATE.STOP;
		LastInputDirection = CmnSystem.DIRECTION.NEWTRAL;
		GetGameObject().GetComponent<Animator>().SetFloat("Speed", 0);
	}

	/// <summary>
	/// Zero means no rotation; any other value orbits the camera parent about the world Y axis
	/// through the origin.
	/// </summary>
	public void CameraUpdate(float _rotateSpeed)
	{
		if(_rotateSpeed != 0)
		{
			PlayerCameraParentObjectTransform.RotateAround(Vector3.zero, Vector3.up, _rotateSpeed);
		}
		
	}

	/// <summary>
	/// Aims the camera parent at LookPos from wherever it currently is, then moves it to Campos.
	/// </summary>
	public void ResetCamera()
	{
		PlayerCameraParentObjectTransform.Rotate(Vector3.zero);
		PlayerCameraParentObjectTransform.LookAt(LookPos);
		PlayerCameraParentObjectTransform.position = Campos;
	}

	/// <summary>
	/// Must run before StartCameraUpdate. It puts the intro's start 135 units up, behind the spawn
	/// point and looking down at it, and sets the targets that later phases use, all offset by the
	/// spawn z.
	/// </summary>
	public void InitStartCamera()
	{
		PlayerCameraParentObjectTransform.position = new Vector3(0, 135, -23 + CreatePoint.z);
		PlayerCameraParentObjectTransform.LookAt(new Vector3(0,16,CreatePoint.z));
		Campos = new Vector3(0, 15, 6 + CreatePoint.z);
		LookPos = new Vector3(0, 14, 8 + CreatePoint.z);

		LastCamPos = new Vector3(0, 16, -23 + CreatePoint.z);


		StartCameraAnimationInitialized = true;
	}

	/// <summary>
	/// Call once per frame with at least three enemies. Each block matches a window of
	/// StartCameraAnimationFrame measured from FrameMax. It returns false while the intro runs;
	/// once the counter drops below zero it snaps the camera with ResetCamera and returns true on
	/// that call and on every later call.
	/// </summary>
	public bool StartCameraUpdate(List<GuardianEnemy> _ene)
	{
		if(!StartCameraAnimationFinished)
		{
			// Frames 315 to 256 hold the opening view. At 255 the vertical step is set so that the
			// next 30 frames descend to the height of Campos, e.g. from y 135 to 15 the step is
			// 120 / 30 = 4.
			if (StartCameraAnimationFrame == FrameMax - 60)
			{
				Vector3 cp = PlayerCameraParentObjectTransform.position;

				MovePower.y = (cp.y - Campos.y) / 30;
			}
			if (StartCameraAnimationFrame <= FrameMax - 60 && StartCameraAnimationFrame > FrameMax - 90)
			{
				Vector3 cp = PlayerCameraParentObjectTransform.position;
				cp -= MovePower;
				PlayerCameraParentObjectTransform.position = cp;
				PlayerCameraParentObjectTransform.LookAt(LookPos);
			}

			// At 225 the step is set so that 15 frames reach a point offset (10, 1, 15) in the
			// first enemy's yaw frame; during those frames the camera moves and turns halfway,
			// each frame, toward a point above that enemy.
			if (StartCameraAnimationFrame == FrameMax - 90)
			{
				Vector3 ep = _ene[0].CharacterTransform.position;
				Vector3 ee = _ene[0].CharacterTransform.localEulerAngles;

				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(10, 1, 15);

				MovePower = (PlayerCameraParentObjectTransform.position - tp) / 15;
			}
			
			if (StartCameraAnimationFrame <= FrameMax - 90 && StartCameraAnimationFrame > FrameMax - 105)
			{
				Vector3 ep = _ene[0].CharacterTransform.position;
				Vector3 ee = _ene[0].CharacterTransform.localEulerAngles;
				Vector3 cp = PlayerCameraParentObjectTransform.position;

				cp -= MovePower;
				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(0, 10, 3);
				Vector3 tv = tp - cp;
								
				PlayerCameraParentObjectTransform.position = cp;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.5f);

			}
			
			// Windows with empty bodies hold the camera still for 30 frames.
			if (StartCameraAnimationFrame <= FrameMax - 105 && StartCameraAnimationFrame > FrameMax - 135)
			{				
			}

			// The second and third enemies are shown the same way, except that the camera first
			// only turns for 15 frames and then moves for 15.
			if (StartCameraAnimationFrame == FrameMax - 135)
			{
				Vector3 ep = _ene[1].CharacterTransform.position;
				Vector3 ee = _ene[1].CharacterTransform.localEulerAngles;

				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(10, 1, 15);

				MovePower = (PlayerCameraParentObjectTransform.position - tp) / 15;
			}

			if (StartCameraAnimationFrame <= FrameMax - 135 && StartCameraAnimationFrame > FrameMax - 150)
			{
				Vector3 ep = _ene[1].CharacterTransform.position;
				Vector3 ee = _ene[1].CharacterTransform.localEulerAngles;
				Vector3 cp = PlayerCameraParentObjectTransform.position;

				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(0, 10, 3);
				Vector3 tv = tp - cp;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);

			}

			if (StartCameraAnimationFrame <= FrameMax - 150 && StartCameraAnimationFrame > FrameMax - 165)
			{
				Vector3 ep = _ene[1].CharacterTransform.position;
				Vector3 ee = _ene[1].CharacterTransform.localEulerAngles;
				Vector3 cp = PlayerCameraParentObjectTransform.position;
				cp -= MovePower;
				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(0, 10, 3);
				Vector3 tv = tp - cp;

				PlayerCameraParentObjectTransform.position = cp;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);

			}

			if (StartCameraAnimationFrame <= FrameMax - 165 && StartCameraAnimationFrame > FrameMax - 195)
			{
			}

			if (StartCameraAnimationFrame == FrameMax - 195)
			{
				Vector3 ep = _ene[2].CharacterTransform.position;
				Vector3 ee = _ene[2].CharacterTransform.localEulerAngles;

				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(10, 1, 15);

				MovePower = (PlayerCameraParentObjectTransform.position - tp) / 15;
			}

			if (StartCameraAnimationFrame <= FrameMax - 195 && StartCameraAnimationFrame > FrameMax - 210)
			{
				Vector3 ep = _ene[2].CharacterTransform.position;
				Vector3 ee = _ene[2].CharacterTransform.localEulerAngles;
				Vector3 cp = PlayerCameraParentObjectTransform.position;

				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(0, 10, 3);
				Vector3 tv = tp - cp;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);

			}

			if (StartCameraAnimationFrame <= FrameMax - 210 && StartCameraAnimationFrame > FrameMax - 225)
			{
				Vector3 ep = _ene[2].CharacterTransform.position;
				Vector3 ee = _ene[2].CharacterTransform.localEulerAngles;
				Vector3 cp = PlayerCameraParentObjectTransform.position;
				cp -= MovePower;
				Vector3 tp = ep + Quaternion.Euler(new Vector3(0, ee.y, 0)) * new Vector3(0, 10, 3);
				Vector3 tv = tp - cp;

				PlayerCameraParentObjectTransform.position = cp;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);

			}

			if (StartCameraAnimationFrame <= FrameMax - 225 && StartCameraAnimationFrame > FrameMax - 255)
			{
			}

			// At 60 the step is set so that the moving window, frames 45 to 31, reaches LastCamPos
			// in world space, while the aim follows LastCamPos rotated by the camera yaw around
			// the character.
			if (StartCameraAnimationFrame == FrameMax - 255)
			{
				Vector3 tp = LastCamPos;

				MovePower = (PlayerCameraParentObjectTransform.position - tp) / 15;
			}
			if (StartCameraAnimationFrame <= FrameMax - 255 && StartCameraAnimationFrame > FrameMax - 270)
			{
				Vector3 ec = PlayerCameraParentObjectTransform.localEulerAngles;
				Vector3 ep = PlayerCameraParentObjectTransform.position;

				Vector3 tp = CharacterTransform.position + Quaternion.Euler(new Vector3(0, ec.y, 0)) * LastCamPos;
				Vector3 tv = tp - ep;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);
			}
			if (StartCameraAnimationFrame <= FrameMax - 270 && StartCameraAnimationFrame > FrameMax - 285)
			{
				Vector3 ec = PlayerCameraParentObjectTransform.localEulerAngles;
				Vector3 ep = PlayerCameraParentObjectTransform.position;
				Vector3 tp = CharacterTransform.position + Quaternion.Euler(new Vector3(0, ec.y, 0)) * LastCamPos;
				Vector3 tv = tp - ep;

				ep -= MovePower;

				PlayerCameraParentObjectTransform.position = ep;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);
			}

			if (StartCameraAnimationFrame == FrameMax - 285)
			{
				// Frames 15 to 1 each subtract this step, e.g. (0, 1, -29) / 15 for the positions
				// InitStartCamera sets, moving the camera 1 unit down and 29 forward in total.
				MovePower = (LastCamPos - Campos) / 15;

			}
			if (StartCameraAnimationFrame <= FrameMax - 285 && StartCameraAnimationFrame > FrameMax - 300)
			{
				Vector3 ec = PlayerCameraParentObjectTransform.localEulerAngles;
				Vector3 ep = PlayerCameraParentObjectTransform.position;
				Vector3 tp = CharacterTransform.position + Quaternion.Euler(new Vector3(0, ec.y, 0)) * LookPos;
				Vector3 tv = tp - ep;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);


			}
			if (StartCameraAnimationFrame <= FrameMax - 300 && StartCameraAnimationFrame > FrameMax - 315)
			{
				Vector3 ec = PlayerCameraParentObjectTransform.localEulerAngles;
				Vector3 ep = PlayerCameraParentObjectTransform.position;
				Vector3 tp = CharacterTransform.position + Quaternion.Euler(new Vector3(0, ec.y, 0)) * LookPos;
				Vector3 tv = tp - ep;
				ep -= MovePower;
				PlayerCameraParentObjectTransform.position = ep;
				PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(tv), 0.25f);

			}

		}

		// Frame 0 falls in no window; the decrement to -1 ends the intro.
		if (--StartCameraAnimationFrame < 0)
		{
			StartCameraAnimationFinished = true;
		}

		if (StartCameraAnimationFinished)
		{
			ResetCamera();
			return StartCameraAnimationFinished;
		}
		else
		{
			return false;
		}

	}

	/// <summary>
	/// Each call moves the camera one twentieth of the remaining way to a point offset (10, 1, 10)
	/// in the yaw of SideMoveObject plus the character, keeps it at least 2 units up and aims 10
	/// units above the character. It returns true on the 45th call.
	/// </summary>
	public bool BossFinishCameraMove()
	{
		Vector3 ep = CharacterTransform.position;
		float SEK = 0;
		Vector3 tp;

		tp = ep + Quaternion.Euler(new Vector3(SEK, SideMoveObject.transform.localEulerAngles.y + CharacterTransform.localEulerAngles.y, 0)) * new Vector3(10, 1, 10);
		
		PlayerCameraParentObjectTransform.position += (tp - PlayerCameraParentObjectTransform.position) / 20;

		if (PlayerCameraParentObjectTransform.position.y < 2)
		{
			PlayerCameraParentObjectTransform.position = new Vector3(PlayerCameraParentObjectTransform.position.x, 2, PlayerCameraParentObjectTransform.position.z);
		}
		PlayerCameraParentObjectTransform.LookAt(CharacterTransform.position + new Vector3(0, 10, 0));
		return --CameraAnimationInterval == 0 ? true : false;
	}
	public void PlayAnimationBossFinish()
	{
		
		// Slows the animator to 0.3 speed before triggering SpecialAttack, so the finishing move
		// plays slowly.
		Anim.speed = 0.3f;
		Anim.SetTrigger("SpecialAttack");
	}



	/// <summary>
	/// On release, a movement touch only resets the state and skips one update of input. Otherwise
	/// a gauge at or above the special weapon's cost fires it by setting the index to 0 and
	/// restarting the use effect, and the gauge is emptied and the charge effect hidden whether or
	/// not it fired.
	/// </summary>
	public override void TouchEventEnd()
	{
		if(isMoveTouch)
		{
			ResetMoveState();
			InputSkip = true;
			return;
		}


		SpecialWeaponBase _sp = getSPWeapon();

		if (_sp.UseGauge <= _UseSpecialGauge)
		{
			//発射
			_useSpecialWeaponIndex = 0;
			SpecialUseEffect.Effect.SetActive(false);
			SpecialUseEffect.Effect.SetActive(true);
		}
		_UseSpecialGauge = 0;
		SpecialChargeEffect.Effect.SetActive(false);

	}
	//長押しタッチ継続しているかどうか
	public override void StationaryDelegate()
	{

		// Called while a touch is held; it charges the special gauge only after the intro and
		// while no movement touch, swipe, direct attack or action stop is active.
		if (!StartCameraAnimationFinished)
		{
			return;
		}
		
		if (isMoveTouch || isSwipeInput)
		{
			return;
		}
		
		if (isDirectAttack)
		{
			return;
		}
		



		if (isActionStop)
		{
			return;
		}
		


		// The gauge grows by the charge speed on each call and is capped at _SpecialGaugeNum. Once
		// it reaches the weapon's cost, the weapon, which must be a SpecialWeaponBase_TargetMulti,
		// starts its range increase and the charge effect shows, and this repeats on every further
		// call.
		_UseSpecialGauge += _UseSpecialGaugeChargeSpeed;
		_UseSpecialGauge = _UseSpecialGauge > _SpecialGaugeNum ? _SpecialGaugeNum : _UseSpecialGauge;
		if (_UseSpecialGauge >= getSPWeapon().UseGauge)
		{
			((getSPWeapon() as SpecialWeaponBase_TargetMulti)).StartRangeUp();
			SpecialChargeEffect.Effect.SetActive(true);
		}

	}

	/// <summary>
	/// Tests only the horizontal angle between the character's forward vector and the flat
	/// direction from the camera to Pos: a point 45 degrees off passes and one 70 degrees off fails
	/// against MAX_Angle 60.
	/// </summary>
	public bool PlayerVision(Vector3 Pos)
	{
		Vector3 cp = PlayerCameraParentObjectTransform.position;
		float XZ = Vector3.Angle(CharacterTransform.forward, new Vector3(Pos.x, 0, Pos.z) - new Vector3(cp.x, 0, cp.z));
		float YZ = Vector3.Angle(CharacterTransform.forward, new Vector3(0, Pos.y, Pos.z) - new Vector3(0, cp.y, cp.z));

		XZ = Mathf.Abs(XZ > 180 ? XZ - 360 : XZ);
		YZ = Mathf.Abs(YZ > 180 ? YZ - 360 : YZ);

		if (XZ > MAX_Angle)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Each call eases the camera one twentieth of the way to a point 10 units behind and 1 up from
	/// the character in the combined yaw, aiming 5 units above it; on the 60th call the character
	/// object is hidden and true is returned.
	/// </summary>
	public bool SelfDeadCameraMove()
	{
		Vector3 tp;
		tp = CharacterTransform.position + Quaternion.Euler(new Vector3(0, SideMoveObject.transform.localEulerAngles.y + CharacterTransform.localEulerAngles.y, 0)) * new Vector3(0, 1, -10);
		PlayerCameraParentObject.transform.position += (tp - PlayerCameraParentObject.transform.position) / 20;
		PlayerCameraParentObject.transform.LookAt(CharacterTransform.position + new Vector3(0, 5, 0));
		--SelfDeadCameraAnimationInterval;

		if (SelfDeadCameraAnimationInterval == 0)
		{
			GetGameObject().SetActive(false);
			return true;
		}
		return false;

	}

	/// <summary>
	/// Turns the character and the camera parent a tenth of the way toward facing _targetVector on
	/// each call, so repeated calls converge on it.
	/// </summary>
	public void ClearLockAt(Vector3 _targetVector)
	{
		CharacterTransform.rotation = Quaternion.Slerp(CharacterTransform.rotation, Quaternion.LookRotation(_targetVector), 0.1f);
		PlayerCameraParentObjectTransform.rotation = Quaternion.Slerp(PlayerCameraParentObjectTransform.rotation, Quaternion.LookRotation(_targetVector), 0.1f);
	}

	/// <summary>
	/// Pushes the hit character along the unit vector from this player to it, with the given
	/// strength.
	/// </summary>
	public void DirectAttackHitDeligage(Charactor _c, float ForceRemoval)
	{
		Vector3 move = (_c.CharacterTransform.position - CharacterTransform.position).normalized;

		_c.setForcedRemoval(move, ForceRemoval);
	}

	
	/// <summary>
	/// Collision event = Character version.
	/// </summary>
	/// <param name="_collision"></param>
	protected override void CollisionEvent_Enter(Collision _collision)
	{



		// Only the enemy and field-object layers count, and objects with the combo tag are
		// ignored. The collided object must carry CollisionEventListenerCharacter, whose character
		// is used for knockback, damage and gauge.
		if (_collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT) || _collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT))
		{
			//当たってない奴は無視
			if (_collision.gameObject.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
			{
				return;
			}
			CameraAnimationFrame = 10;

			CollisionEventListenerCharacter x = _collision.gameObject.GetComponent<CollisionEventListenerCharacter>();



			if (isDirectAttack)
			{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE31_Collision_High, 1, false);
				List<Weapon> Weplist = getWeaponList();
				

				float Forcedpower = 0;
				// With several direct-attack weapons the last one in the list sets the knockback
				// power; with none it stays 0.
				foreach (Weapon weapon in Weplist)
				{
					if (weapon.Type == WEAPONTYPE.DIRECTATTACK)
					{
						Forcedpower = (weapon as DirectAttackWeapon).ForcedRemovalPower;
					}
				}

				DirectAttackHitDeligage(x.CollisionCharacter, Forcedpower);
			}
			else
			{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE30_Collision_Middle, 1, false);
			}
			//ダメージ計算
			Damage(Charactor.CalcDamage(x.CollisionCharacter, this), true, true, true);
			// Gauge gain is the other character's Power divided by 10 and rounded up, e.g. Power
			// 25 gives 3.
			addSpecialGaugeNum(Mathf.CeilToInt(x.CollisionCharacter.GetStatus().Power / 10f));
		}
	}

}
