using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

#region スピードアップ
/// <summary>
/// スピードアップ
/// </summary>
public class SpecialWeapon_StatusUpSpeed_Multi : SpecialWeaponBase_TargetMulti
{
	//パワーアップさせるフレーム
	private int SettingPowerUpFrame;
	
	//パワーアップさせる比率
	private float UpStatusRate;
	
	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_vo">自機情報</param>
	public SpecialWeapon_StatusUpSpeed_Multi(Charactor _c, PlayerVo _vo) : this(_c,_vo.max_sp, int.Parse( _vo.SpecialWeaponData.Value1 ),float.Parse( _vo.SpecialWeaponData.Value2, CultureInfo.InvariantCulture ),  false )
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_frame">このパーティクルの発動時間</param>
	/// <param name="_upRate">このパーティクルのパワーアップ率</param>
	public SpecialWeapon_StatusUpSpeed_Multi(Charactor _parent,int _useGauge,int _frame,float _upRate, bool _isMultiTarget = false ):
		base(_parent,SPECIALTYPE.MAX_SPEED,_useGauge,0,0.0f)
	{
		//設定値セット
		UpStatusRate = _upRate;
		// Value1 is the frames and Value2 the rate. A malformed value throws while the weapon is
		// being built.
		SettingPowerUpFrame = _frame;
		// The base type is MAX_SPEED, with power and range 0.
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		// Only the user is affected. Neither character list is read.
		ParentObject.SetStatusKeepMaxSpped(SettingPowerUpFrame, UpStatusRate);
	}
}
#endregion
