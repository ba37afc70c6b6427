/*
 * Logs whether this Photon view is locally owned, then logs the room's player count once a second
 * for as long as it stays at exactly 2; a joined room is assumed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Test : Photon.MonoBehaviour
{
	public int myCoolInt;
	private float myCoolFloat;
	public PhotonView pht;

    public virtual IEnumerator  Start()
	{
		myCoolInt = 10;
		Debug.Log("Tst" + photonView.isMine);
		while (PhotonNetwork.room.playerCount == 2)
		{
			Debug.Log("sampler room.playerCount " + PhotonNetwork.room.playerCount);
			yield return new WaitForSeconds(1);
		}
		Debug.Log("sampler end" + PhotonNetwork.room.playerCount);
	}
    public virtual void  Update()
	{

	}
}
