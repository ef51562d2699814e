/*
 * Gives subclasses read and write access to the transform's world rotation and to its raw
 * quaternion x, y and z components.
 */
using UnityEngine;

public class RotateMover : BaseBehaviour 
{
    //回転相当のTransformを取得
    protected Quaternion Rotation
    {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    //回転のPositionXを取得
    protected float RotationX
    {
        get { return Rotation.x; }
        // Each setter rebuilds the quaternion with one component replaced and writes it back
        // unnormalised. The values are quaternion components, not angles in degrees.
        set { Rotation = new Quaternion(value, Rotation.y, Rotation.z, Rotation.w); }
    }

    //回転のPositionYを取得
    protected float RotationY
    {
        get { return Rotation.y; }
        set { Rotation = new Quaternion(Rotation.x, value, Rotation.z, Rotation.w); }
    }

    //回転のPositionZを取得
    protected float RotationZ
    {
        get { return Rotation.z; }
        set { Rotation = new Quaternion(Rotation.x, Rotation.y, value, Rotation.w); }
    }
}
