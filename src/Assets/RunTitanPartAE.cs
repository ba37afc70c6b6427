/*
 * Damage zone on a titan body part. When the Player object enters while the stage loop runs, it
 * checks which attack clip the owning titan is playing. If this part is the one that attack uses,
 * it lowers the shared life and plays a hit sound.
 */
using UnityEngine;

public class RunTitanPartAE : MonoBehaviour {

	GameObject thisTitan;

	ConRunStage CRSchash;

	public AudioSource se_damage;
	
	void Start () {
		CRSchash = (ConRunStage)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConRunStage));

		serachThisTitan();

		// Supplies the audio component that playSe fills with se_damage's clip.
		gameObject.AddComponent(typeof(AudioSource));
	}

	void Update () {
	}

	void OnTriggerEnter (Collider c) {
		if(c.gameObject.name == "Player" && CRSchash.loopFlg){
			animeDamage();
		}
	}

	//親の親まで検索するための関数
	 public void serachThisTitan () {
		thisTitan = gameObject;
		//コンポーネントでタイタンかどうかを見極めながら親検索
		while((RunStageTitan)thisTitan.GetComponent(typeof(RunStageTitan)) == null){	
			thisTitan = thisTitan.transform.parent.gameObject;
		}
	}

	 public void playerDamege (int m_dam , int m_spdam ) {
		if(thisTitan.name == "woman" || thisTitan.name == "titan_woman" || thisTitan.name == "titan_woman(Clone)"){
			CRSchash.life = CRSchash.life - m_spdam;
		} else {
			CRSchash.life = CRSchash.life - m_dam;
		}

		// Clamps life at 0: life 30 with 50 damage ends at 0.
		if(CRSchash.life <= 0){ CRSchash.life = 0;}
	}
	
	public void animeDamage () {
		
		if(thisTitan.animation.IsPlaying("headSliding") && name == "BodyAE"){
			playerDamege(50,70); 
			// Skips the sound while it is already playing, so overlapping hits don't restart it.
			if(!audio.isPlaying){
				playSe(se_damage);
			}

			
		} else {
			if(thisTitan.animation.IsPlaying("asimoto")){
				if(name == "TitanHandL" || name == "TitanHandR"){
					playerDamege(20,50); 
					if(!audio.isPlaying){
							playSe(se_damage);
						}
					// The return keeps a hand hit during asimoto from also reaching the foot and
					// head checks.
					return;
				}
			}
			if(thisTitan.animation.IsPlaying("humituke") && name == "FootAE"){
				playerDamege(30,50); 	
				if(!audio.isPlaying){
					playSe(se_damage);
				}
			}
			else if(thisTitan.animation.IsPlaying("maepaku") || thisTitan.animation.IsPlaying("uepaku2")){
				if(name == "HeadAE"){
					playerDamege(50,50); 
					if(!audio.isPlaying){
						playSe(se_damage);
					}
				}
			}
		}

	}

	public void playSe (AudioSource m_audio) {
		audio.clip = m_audio.clip;
		audio.Play();
	}
}
