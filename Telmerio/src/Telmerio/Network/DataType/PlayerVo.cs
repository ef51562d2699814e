/*
 * PlayerVo holds a unit's battle values in the shapes the battle code takes: ints, WeaponVo
 * objects with a Vector3 each, and an SPWeaponVo. parseplayerInfo fills it from a playerInfo and
 * builds a new weapon list and special weapon on every call. Before that call the special weapon
 * has type 0 and value1 "0".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class PlayerVo
{
	public int id;
	public int player_id;
	public int userId;
	public string name;
	public string model_name;
	public int type;
	public int level;
	public int life;
	public int atk;
	public int def;
	public int agility;
	public int base_sp;
	public int max_sp;
	public int skill_id;
	public float speed;
	public float InitialVelocity;
	public float TopSpeed;
	public int VariableSpeed;
	public float BossSpeed;
	public int rotate_speed;
	public SPWeaponVo SpecialWeaponData = new SPWeaponVo(0, string.Empty, string.Empty, "0", string.Empty);
	public List<WeaponVo> weaponList = new List<WeaponVo>();

	/// <summary>
	/// Sets the parameters from the server's unit record
	/// </summary>
	public void parseplayerInfo(playerInfo _info)
	{
		id = (int)_info.id;
		player_id = (int)_info.player_id;
		// A userId that is null or not a whole number leaves userId at 0, because TryParse writes
		// 0 on failure.
		int.TryParse(_info.userId, out userId);
		name = _info.name;
		model_name = _info.model_name;
		type = _info.type;
		level = _info.level;
		life = _info.life;
		atk = _info.atk;
		def = _info.def;
		agility = _info.agility;
		base_sp = _info.base_sp;
		max_sp = _info.max_sp;
		skill_id = _info.skill.type;
		speed = _info.speed;
		// speed feeds both speed and InitialVelocity; top_speed feeds both TopSpeed and BossSpeed.
		InitialVelocity = _info.speed;
		TopSpeed = _info.top_speed;
		// The server sends no speed steps: the player base's five (PlayerCharacterBase.SpeedSplit).
		VariableSpeed = 5;
		BossSpeed = _info.top_speed;
		weaponList = new List<WeaponVo>();
		foreach (playerWeapon w in _info.weapons)
		{
			// Example: [0, 1, 0] gives (0, 1, 0), while an empty or two-entry array gives (0, 0,
			// 1). Convert.ToSingle throws on an entry it cannot convert, such as a non-numeric
			// string.
			float[] v = Array.ConvertAll(w.ShootingVector.Length == 3 ? w.ShootingVector : new object[] { 0, 0, 1 }, o => Convert.ToSingle(o));
			weaponList.Add(new WeaponVo(w.Type, w.Name, w.Range, w.Power, w.Interval, w.AngelLimit, w.AttackAngle, w.BulletSpeed, w.AnimationTrigger,
				w.MaxBullet, w.ForcedRemovalPower, w.HitFrame, w.VerticalAngleLimit, new Vector3(v[0], v[1], v[2]), w.MountPositionIndex,
				w.WeaponResource, w.BulletType, w.BulletResource));
		}
		// An empty or null value1 becomes "0", the same as the default; value2 is passed
		// unchanged.
		SpecialWeaponData = new SPWeaponVo(_info.skill.type, _info.skill.name, _info.skill.info, string.IsNullOrEmpty(_info.skill.value1) ? "0" : _info.skill.value1, _info.skill.value2);
	}
}
