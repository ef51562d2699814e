// Stand-in for Photon's client namespace, which MechabonicaVo.cs imports; nothing in it is called.
namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
    }
}
