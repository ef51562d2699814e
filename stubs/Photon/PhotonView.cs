// Stand-in for Photon PUN's network view components (nothing is synchronised here).
using UnityEngine;

public class PhotonView : MonoBehaviour
{
}

public class PhotonSerializeView : MonoBehaviour
{
}
