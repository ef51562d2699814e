/*
 * Holds one special weapon's type, name, description and two type-dependent values, built from an
 * AMF hashtable, from arguments, or from the pipe-separated text that ToString writes.
 */
using System;
using System.Collections;
using AMF;
using UnityEngine;

public class SPWeaponVo {
	
	public readonly int Type;
	/// <summary>
	/// 武器名
	/// </summary>
	public readonly string Name;
	/// <summary>
	/// 武器説明
	/// </summary>
	public readonly string Info;
	/// <summary>
	/// 効果1(タイプによる違い)
	/// </summary>
	public readonly string Value1;
	/// <summary>
	/// 効果2(タイプによる違い)
	/// </summary>
	public readonly string Value2;
	
	/// <summary>
	/// 武器にHashtableをマッピングする。
	/// </summary>
	public SPWeaponVo(AMFObject _amf) {
		// Keys other than the five known ones are skipped; a missing key leaves its field at 0 or
		// null, and a non-numeric type makes Int32.Parse throw.
		foreach( DictionaryEntry entry in (Hashtable)_amf) {
			if( entry.Key.Equals("type") ) {
				this.Type = Int32.Parse(entry.Value.ToString());
			}
			if( entry.Key.Equals("name") ) {
				this.Name = entry.Value.ToString();
			}
			if( entry.Key.Equals("info") ) {
				this.Info = entry.Value.ToString();
			}
			if( entry.Key.Equals("value1") ) {
				this.Value1 = entry.Value.ToString();
			}
			if( entry.Key.Equals("value2") ) {
				this.Value2 = entry.Value.ToString();
			}
		}
	}


	// 手動で生成
	public SPWeaponVo(int _type, string _name, string _info, string _val1, string _val2) {
		this.Type = _type;
		this.Name = _name;
		this.Info = _info;
		this.Value1 = _val1;
		this.Value2 = _val2;
	}

	/// <summary>
	/// SharedObjectで復帰するメソッド
	/// </summary>
	public static SPWeaponVo Parse(string _data) {
		// Splits on '|' and needs at least five parts, so a round trip through ToString works only
		// while no field contains '|'; a null field is written as empty text and comes back as an
		// empty string.
		string[] ary = _data.Split("|"[0]);
		return new SPWeaponVo(Int32.Parse(ary[0]), ary[1], ary[2], ary[3], ary[4]);
	}

	/// <summary>
	/// SharedObjectに保存するメソッド
	/// </summary>
	public override string ToString() {
		return string.Format("{0}|{1}|{2}|{3}|{4}", Type, Name, Info, Value1, Value2);
	}

	/// <summary>
	/// デバッグ用に出力するメソッド
	/// </summary>
	public string ToStringDebug() {
		return string.Format("[SPWeaponVo] Type:{0}, Name:{1}, Info:{2}, Value1:{3}, Value2:{4}", Type, Name, Info, Value1, Value2);
	}
}
