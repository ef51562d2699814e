/*
 * Changes firing intervals for a number of frames: first through the craft-wide setter, then on
 * each weapon the craft holds except DirectAttackWeaponBase ones. The same frame count and rate go
 * to every call. The PlayerVo constructor reads Value1 with int.Parse and Value2 with float.Parse
 * under the invariant culture, so "0.5" parses the same on every locale. Power and range are
 * passed to the base as 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

#region 射撃開始時間変更
/// <summary>
/// 射撃開始時間変更
/// </summary>

public class SpecialWeapon_WeaponIntervalChange_Multi : SpecialWeaponBase_TargetMulti
{
	//強化するフレーム
	private int SettingPowerUpFrame;
	
	//強化比率
	private float UpStatusRate;
	
	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_vo">自機情報</param>
	public SpecialWeapon_WeaponIntervalChange_Multi(Charactor _c, PlayerVo _vo) : this(_c,_vo.max_sp, int.Parse( _vo.SpecialWeaponData.Value1 ), float.Parse( _vo.SpecialWeaponData.Value2, CultureInfo.InvariantCulture ))
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_frame">このパーティクルの発動時間</param>
	/// <param name="_rate">射撃間隔の変更比率</param>
	public SpecialWeapon_WeaponIntervalChange_Multi(Charactor _parent,int _useGauge,int _frame, float _rate):
		base(_parent,SPECIALTYPE.WEAPON_INTERVAL_CHANGE,_useGauge,0,0.0f)
	{
		//設定値セット
		SettingPowerUpFrame = _frame;
		// Stored as given and passed on unchanged to the craft and to each weapon.
		UpStatusRate = _rate;
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		//登録されている弾限定の射撃間隔を強化
		ParentObject.setStatusChangeWeaponIntervalFrame(SettingPowerUpFrame, UpStatusRate);

		//自機が所持している物を強化(直接武器だけは除く)
		List<Weapon> _weaponList = ParentObject.getWeaponList();

		// An empty list leaves only the craft-wide call; a null list throws in foreach.
		foreach ( Weapon _w in _weaponList )
		{
			// Direct-attack weapons get no per-weapon change; the craft-level call above is still
			// made.
			if ( _w is DirectAttackWeaponBase )
			{
				continue;
			}

			_w.setIntervalChangeRate(SettingPowerUpFrame, UpStatusRate);
		}

	}
}
#endregion
