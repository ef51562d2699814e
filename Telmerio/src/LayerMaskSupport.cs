/*
 * Maps game layers to Unity layer numbers by name and switches off physics collisions between
 * pairs of them.
 */
using UnityEngine;

public static class LayerMaskSupport
{
    public enum LAYERMASK
    {
        DEFAULT = 0,
        UI = 1,
        PLAYER_OBJECT = 2,
        ENEMY_OBJECT = 3,
        FIELD_OBJECT = 4,
        MAP = 5,
        PLAYER_BULLET = 6,
        ENEMY_BULLET = 7,
        DUMMY_ENEMY_OBJECT = 8,
        PLAYER_BULLET_SPECIAL = 9,
        SUPPORT_CHARACTER_OBJECT = 10,
        SUPPORT_CHARACTER_BULLET = 11,
        DUMMY_BULLET = 12,
        SUPPORT_CHARACTER_BULLET_SPECIAL = 13,
        ENEMY_BULLET_SPECIAL = 14,
    };

    /// <summary>
    /// This array is indexed by the LAYERMASK value, so its entry order must follow the enum; each
    /// name must also exist in the project's layer settings, or NameToLayer returns -1.
    /// </summary>
    private static string[] LayerName = new string[]{
        "Default",
        "UI",
        "PlayerObject",
        "EnemyObject",
        "FieldObject",
        "MapLayer",
        "PlayerBullet",
        "EnemyBullet",
        "DummyEnemyObject",
        "PlayerBulletSpecial",
        "SupportCharacterObject",
        "SupportCharacterBullet",
        "DummyBullet",
        "SupportCharacterBulletSpecial",
        "EnemyCharacterBulletSpecial"
    };

    public static int getLayerNumber(LAYERMASK _layer)
    {
        return LayerMask.NameToLayer(LayerName[(int)_layer]);
    }

    /// <summary>
    /// Takes a raw Unity layer number, not a LAYERMASK value.
    /// </summary>
    public static string getLayerName(int _layer)
    {
        return LayerMask.LayerToName(_layer);
    }

    /// <summary>
    /// This is a global physics setting that holds until it is turned back on, not a per-object
    /// one.
    /// </summary>
    public static void ignoreLayerCollision(LAYERMASK _layer1, LAYERMASK _layer2)
    {
        Physics.IgnoreLayerCollision(getLayerNumber(_layer1), getLayerNumber(_layer2));
    }
}
