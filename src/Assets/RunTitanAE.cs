/*
 * Trigger zone on a titan's child: while the player stays inside, it starts the attack clip that
 * matches the zone's name and flags the parent RunStageTitan as attacking.
 */
using UnityEngine;

public class RunTitanAE : MonoBehaviour {

	GameObject thisTitan;

	RunStageTitan RSTcash;

	void Start () {
		thisTitan = transform.parent.gameObject;
		RSTcash = (RunStageTitan)thisTitan.GetComponent(typeof(RunStageTitan));
	}

	void Update () {
	
	}
	
	void OnTriggerStay (Collider c) {
		//常に接触範囲にいる2%でAE開始
		if(c.tag == "Player" && Random.Range(0,50) == 1 && !RSTcash.attackAnimeFlg ){
			if(name == "TitanAEund"){ attackAnime("humituke"); }
			else if(name == "TitanAElong"){ attackAnime("headSliding"); }
			else if(name == "TitanAE"){ attackAnime("asimoto"); }
			//接触箇所が顔かどうか
			else if(name == "TitanAEfaceF"){
				// Two equal outcomes, since Range(1,3) yields 1 or 2.
				if(Random.Range(1,3) == 1){ attackAnime("maepaku"); }
				else{ attackAnime("uepaku2"); }
			}
		}
	}

	public void attackAnime (string m_anim) {
		thisTitan.animation.CrossFade(m_anim);
		thisTitan.animation.CrossFadeQueued("wark2");
		RSTcash.attackAnimeFlg = true;
	}

}
