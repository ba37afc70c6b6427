// Stand-in for Photon Unity Networking: Photon's game server is not rebuilt. The host sets the connection and
// the room; an RPC to Others reaches the other copies of the same PhotonView in this process (shared/STANDINS.md).
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { Others }

public class PhotonPlayer { }
public class PhotonStream { }
public class PhotonMessageInfo { }

public class Room
{
    public int playerCount; // HOST
    public bool open = true;
}

public static class PhotonNetwork
{
    public static bool connected;       // HOST
    public static bool isMasterClient;  // HOST
    public static Room room;            // HOST

    public static void Disconnect()
    {
        connected = false;
        room = null;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        var clone = (GameObject)Object.Instantiate(Resources.Load(prefabName, typeof(GameObject)), position, rotation);
        PhotonView view = clone.GetComponent<PhotonView>();
        if (view != null) view.isMine = true;
        return clone;
    }
}

public class PhotonView : MonoBehaviour
{
    public bool isMine;
    public int viewID; // HOST

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (GameObject g in GameObject.ActiveInScene())
        {
            PhotonView other = g.GetComponent<PhotonView>();
            if (other == null || other == this || other.viewID != viewID) continue;
            foreach (UnityEngine.MonoBehaviour b in g.components.OfType<UnityEngine.MonoBehaviour>().ToList())
            {
                MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && m.GetCustomAttribute<RPC>() != null) m.Invoke(b, parameters);
            }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}
