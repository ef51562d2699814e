using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

#region パワーアップ
/// <summary>
/// パワーアップ
/// </summary>

public class SpecialWeapon_StatusUpPower_Multi : SpecialWeaponBase_TargetMulti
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
	public SpecialWeapon_StatusUpPower_Multi(Charactor _c, PlayerVo _vo) : this(_c,_vo.max_sp, int.Parse( _vo.SpecialWeaponData.Value1 ),float.Parse( _vo.SpecialWeaponData.Value2, CultureInfo.InvariantCulture ))
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_frame">このパーティクルの発動時間</param>
	/// <param name="_upRate">このパーティクルのパワーアップ率</param>
	public SpecialWeapon_StatusUpPower_Multi(Charactor _parent,int _useGauge,int _frame,float _upRate):
		base(_parent,SPECIALTYPE.STATUSUP_POWER,_useGauge,0,0.0f)
	{
		// Value2 is read with float.Parse and Value1 with int.Parse. Text that does not parse
		// throws while the weapon is being built.
		UpStatusRate = _upRate;
		SettingPowerUpFrame = _frame;
		// Power and range are 0 for the base, because this weapon only buffs the user.
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		// Only the user craft is affected. The character lists passed in are not read.
		ParentObject.SetStatusUpPower(SettingPowerUpFrame, UpStatusRate);//一時的にパワーアップ
	}
}
#endregion
