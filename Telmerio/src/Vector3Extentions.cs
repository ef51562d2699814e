/*
 * Component-wise helpers for Vector3: negation, dropping z to get a Vector2, and per-component
 * absolute value. Each returns a new vector, and the receiver is unchanged because the struct is
 * passed by value.
 */
using System;
using UnityEngine;

/// <summary>
/// Vector3型の拡張メソッド
/// </summary>
public static class Vector3Extentions
{
    /// <summary>
    /// Vector3型の値の符号を逆にして返す
    /// </summary>
    /// <param name="vector3">Vector3型</param>
    public static Vector3 Inverse(this Vector3 vector3)
    {
        // Example: (1,-2,3) becomes (-1,2,-3), the same result as unary minus.
        return new Vector3
        {
            x = vector3.x * -1,
            y = vector3.y * -1,
            z = vector3.z * -1
        };
    }

    /// <summary>
    /// Vector3型からVector2型に変換する
    /// </summary>
    /// <param name="vector3">Vector3型</param>
    public static Vector2 ToVector2(this Vector3 vector3)
    {
        return new Vector2(vector3.x, vector3.y);
    }

    /// <summary>
    /// Vector3各要素の絶対値を取得する
    /// </summary>
    /// <param name="vector3">Vector3型</param>
    public static Vector3 Abs(this Vector3 vector3)
    {
        // System.Math.Abs is applied to each float; (1,-2,-3) becomes (1,2,3).
        return new Vector3
        {
            x = Math.Abs(vector3.x),
            y = Math.Abs(vector3.y),
            z = Math.Abs(vector3.z)
        };
    }
}
