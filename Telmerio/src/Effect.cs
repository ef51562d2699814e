/*
 * Spawns a particle effect prefab chosen by an EFFECT_LIST value and reports whether it is still
 * playing. The constructor uses the enum value as an index into EffectName and loads that prefab
 * from Resources. It then places a copy at a world point under a parent and keeps it, so that
 * IsPlayingEffect can poll its ParticleSystem.
 */
using UnityEngine;

public class Effect
{
    private GameObject obj;

    /// <summary>
    /// Positions must match the EFFECT_LIST order, because the enum value is the index. Both lists
    /// hold 29 entries, and SPEEDUP, at index 18, loads the nested Effects path.
    /// </summary>
    private string[] EffectName =
        {
            "Fire/Big Bang Mobile",
            "Fire/Boom",
            "Fire/Fireball",
            "Thunder/Lightning Field",
            "Water/Rain Storm",
            "HIT_00",
            "HIT_01",
            "EXPLOSION_SMALL",
            "EXPLOSION_BIG",
            "SMOKE_00",
            "SMOKE_01",
            "SMOKE_02",
            "MISSSHOT_00",
            "MISSSHOT_01",
            "COLLISION",
            "SONICBOOM",
            "DUST_SMALL",
            "DUST_BIG",
            "Effects/FT_ImpactEffects_Vol01/_Prefab/HitWave 1",
            "MIST",
            "SQUALL",
            "ITEM_POINT",
            "ITEM_ENERGY_00",
            "ENERGY_00",
            "BOM_01",
            "BOM_02",
            "BOM_03",
            "BOM_04",
            "BOM_05",
        };

    public Effect(EFFECT_LIST type, Transform parent, Vector3 point)
    {
        obj = (GameObject)Resources.Load("3DModels/Elementals/Prefabs/" + EffectName[(int)type]);
        obj = (GameObject)Object.Instantiate(obj, point, Quaternion.identity);
        // Assigning the parent keeps the world position given by point, and from then on the
        // effect moves with the parent.
        obj.transform.parent = parent;
    }

    public bool IsPlayingEffect()
    {
        // Only the root object's ParticleSystem is checked; particle systems on child objects are
        // not consulted.
        return obj.transform.GetComponent<ParticleSystem>().isPlaying;
    }

    public enum EFFECT_LIST
    {
        BIG_BANG,
        BOOM,
        FIREBALL,
        LIGHTNINGFIELD,
        RAINSTORM,
        HIT_00,
        HIT_01,
        EXPLOSION_SMALL,
        EXPLOSION_BIG,
        SMOKE_00,
        SMOKE_01,
        SMOKE_02,
        MISSSHOT_00,
        MISSSHOT_01,
        COLLISION,
        SONICBOOM,
        DUST_SMALL,
        DUST_BIG,
        SPEEDUP,
        MIST,
        SQUALL,
        ITEM_POINT,
        ITEM_ENERGY_00,
        ENERGY_00,
        BOM_01,
        BOM_02,
        BOM_03,
        BOM_04,
        BOM_05,
    }
}
