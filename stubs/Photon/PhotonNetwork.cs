// Stand-in for Photon PUN: no network; objects are made locally, as in a room of one.
using UnityEngine;

public static class PhotonNetwork
{
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return (GameObject)Object.Instantiate(Resources.Load(prefabName, typeof(GameObject)), position, rotation);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        return Instantiate(prefabName, position, rotation, group);
    }
}
