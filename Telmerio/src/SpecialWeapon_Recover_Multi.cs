using UnityEngine;
using System.Collections.Generic;

#region 回復
/// <summary>
/// 回復
/// </summary>

public class SpecialWeapon_Recover_Multi : SpecialWeaponBase_TargetMulti
{
	//回復量
	private int RecoverNum;

	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_vo">自機情報</param>
	public SpecialWeapon_Recover_Multi(Charactor _c, PlayerVo _vo) : this(_c,_vo.max_sp, int.Parse(_vo.SpecialWeaponData.Value1) )
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_recoverNum">回復量</param>
	public SpecialWeapon_Recover_Multi(Charactor _parent,int _useGauge,int _recoverNum):
		base(_parent,SPECIALTYPE.RECOVERY,_useGauge,0,0.0f)
	{
		//回復量を保存
		RecoverNum = _recoverNum;
		// The amount is an integer parsed from Value1. Text that does not parse throws before the
		// weapon exists.
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		//自機を回復する
		ParentObject.Heal(RecoverNum,true);//エフェクトを出して回復
	}
}
#endregion
