using UnityEngine;
using System.Collections.Generic;

#region ダメージ無効
/// <summary>
/// ダメージ無効
/// </summary>

public class SpecialWeapon_NonDamage_Multi : SpecialWeaponBase_TargetMulti
{
	/// <summary>
	/// Invulnerable duration in frames, taken from Value1.
	/// </summary>
	private int NonDamageFrame;
	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_p">自機情報</param>
	public SpecialWeapon_NonDamage_Multi(Charactor _c, PlayerVo _p) : this(_c, _p.max_sp, int.Parse( _p.SpecialWeaponData.Value1 ))
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_frame">このパーティクルの発動時間</param>
	public SpecialWeapon_NonDamage_Multi(Charactor _parent,int _useGauge,int _frame):
		base(_parent,SPECIALTYPE.NODAMAGE,_useGauge,0,0.0f)
	{
		//発生フレームを保存
		NonDamageFrame = _frame;
		// The base gets power 0 and range 0, because no bullets are used.
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		//無敵にするフレームを設定
		ParentObject.SetNonDamageFrame(NonDamageFrame, true);
	}
}
#endregion
