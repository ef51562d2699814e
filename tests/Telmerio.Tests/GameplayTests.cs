// Battle rules through the first commit's subclasses: a gun's shot interval and a normal bullet's range and hit rules.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	const string Res = "test_gun";

	// An enemy dummy (EnemyCharacterDummy) holding a simple gun: range 30, interval 3 frames, bullet speed 5.
	static ShootingWeapon Gun(out EnemyCharacterDummy owner)
	{
		GameHost.Start();
		new GameObject("Chara");  // the battle scenes' character root
		owner = new EnemyCharacterDummy(new GameObject("Enemy"), Vector3.zero);
		return new ShootingWeapon(owner, 0, null, WEAPONCATEGORY.SHOOTING_SIMPLE_TARGET_ALL, (BULLET_TYPE)0, Res,
			30f, 10, 3, 0, 180f, 180f, Vector3.zero, 5f);
	}

	static BulletBase Fire(ShootingWeapon gun)
	{
		Assert.True(gun.ShootBullet(null));
		return Object.FindObjectsOfType<Bullet_Normal>().Single(b => b.Active);
	}

	// At twice the rate the interval of 3 frames lasts 6.
	[Fact]
	public void Gun_waits_its_interval_times_the_rate_before_it_fires_again()
	{
		EnemyCharacterDummy owner;
		ShootingWeapon gun = Gun(out owner);
		gun.setIntervalChangeRate(100, 2.0f);
		Fire(gun);
		for (int i = 1; i < 6; i++) {
			Assert.Equal(6 - i, gun.WeaponUpdate());
			Assert.False(gun.ShootBullet(null));
		}
		Assert.Equal(0, gun.WeaponUpdate());
		Assert.True(gun.CanUseFlag);
		Assert.True(gun.ShootBullet(null));
	}

	[Fact]
	public void Bullet_returns_to_the_pool_past_the_gun_range()
	{
		EnemyCharacterDummy owner;
		BulletBase bullet = Fire(Gun(out owner));
		int pooled = EnemyBulletController.Instance.getBulletController((BULLET_TYPE)0, Res).getAllNonActiveBullet().Count;
		EngineHost.RunFrames(6);
		Assert.True(bullet.Active);
		EngineHost.RunFrames(2);
		Assert.False(bullet.Active);
		Assert.Equal(pooled + 1, EnemyBulletController.Instance.getBulletController((BULLET_TYPE)0, Res).getAllNonActiveBullet().Count);
	}

	[Theory]
	[InlineData(LayerMaskSupport.LAYERMASK.PLAYER_OBJECT, false)]
	[InlineData(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT, true)]
	public void Enemy_bullet_ends_only_on_the_player_side(LayerMaskSupport.LAYERMASK layer, bool stillFlying)
	{
		EnemyCharacterDummy owner;
		BulletBase bullet = Fire(Gun(out owner));
		GameObject target = new GameObject("target");
		target.layer = LayerMaskSupport.getLayerNumber(layer);
		bullet.SendMessage("OnTriggerEnter", target.AddComponent<BoxCollider>());
		Assert.Equal(stillFlying, bullet.Active);
	}
}
