using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

#region ディフェンスアップ
/// <summary>
/// ディフェンスアップ
/// </summary>

public class SpecialWeapon_StatusUpDefence_Multi : SpecialWeaponBase_TargetMulti
{
	//ディフェンスを強化するフレーム
	private int SettingPowerUpFrame;
	
	//ディフェンスを強化する比率
	private float UpStatusRate;
	
	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_vo">自機情報</param>
	public SpecialWeapon_StatusUpDefence_Multi(Charactor _c, PlayerVo _vo) : this(_c, _vo.max_sp, int.Parse( _vo.SpecialWeaponData.Value1 ),float.Parse( _vo.SpecialWeaponData.Value2, CultureInfo.InvariantCulture ), false)
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_frame">このパーティクルの発動時間</param>
	/// <param name="_upRate">このパーティクルのパワーアップ率</param>
	public SpecialWeapon_StatusUpDefence_Multi(Charactor _parent,int _useGauge,int _frame,float _upRate, bool _isMultiTarget = false ):
		base(_parent,SPECIALTYPE.STATUSUP_DEFENCE,_useGauge,0,0.0f)
	{
		//設定値セット
		UpStatusRate = _upRate;
		// Value1 is the duration in frames and Value2 is the rate. Both must parse, or the
		// constructor throws.
		SettingPowerUpFrame = _frame;
		// Power and range are 0 for the base.
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		// Only the user is buffed. Neither character list is read.
		ParentObject.SetStatusUpDefence(SettingPowerUpFrame, UpStatusRate);//一時的にディフェンスアップ
	}
}
#endregion
