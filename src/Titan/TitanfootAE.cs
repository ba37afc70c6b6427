/*
 * Applies stomp damage when the player enters a titan's foot trigger while the titan plays
 * "humituke". Base damage is 40 for special titans and 20 otherwise, and a random amount replaces
 * it when the player is a titan. A stage bonus and a gameLV amount follow, and life is clamped at
 * 0. Only two bonus modes exist here, unlike the head and body scripts.
 */
using UnityEngine;

[System.Serializable]
public class TitanfootAE : MonoBehaviour
{
	private GameObject thisTitan;
	private ConChara2 cc2Chash;
	public AudioSource se_damage;
	private int addDamageMode;
	private int gameLv = 1;

	public virtual void Start() {
		cc2Chash = GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2)) as ConChara2;
		serachThisTitan();
		damageModeFix();
		gameLv = PlayerPrefs.GetInt("gameLV", 2);
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Player") {
			if (thisTitan.animation.IsPlaying("humituke")) {
				if (isSpTitan()) {
					playerDamege(40);
				}
				else {
					playerDamege(20);
				}
				if (!audio.isPlaying) {
					playSe(se_damage);
				}
			}
		}
	}
	
	public virtual void serachThisTitan() {
		thisTitan = gameObject;
		while (thisTitan.GetComponent(typeof(ConTitan2)) as ConTitan2 == null) {
			thisTitan = thisTitan.transform.parent.gameObject;
		}
	}
	
	/// <summary>
	/// Worked case: player not a titan, normal titan, stage 70, gameLV 3 gives 20 + 40 + 20 = 80.
	/// </summary>
	public virtual void playerDamege(int m_dam) {
		if (cc2Chash.titanFlg) {
			if (isSpTitan()) {
				cc2Chash.life = cc2Chash.life - Random.Range(5, 16);
				addDamage(5, 16);
			}
			else {
				cc2Chash.life = cc2Chash.life - Random.Range(1, 11);
				addDamage(1, 11);
			}
		}
		else {
			cc2Chash.life = cc2Chash.life - m_dam;
			addDamage(20, 21);
		}
		if (cc2Chash.life <= 0) {
			cc2Chash.life = 0;
		}
	}
	
	public virtual bool isSpTitan() {
		return thisTitan.name == "titan_super" || thisTitan.name == "titan_super(Clone)" || thisTitan.name == "titan_armor" || thisTitan.name == "titan_armor(Clone)" || thisTitan.name == "titan_woman" || thisTitan.name == "titan_woman(Clone)";
	}
	
	/// <summary>
	/// Modes 1 and 2 only. Mode 1 adds m_min to m_max - 1, and mode 2 shifts that band up by 20.
	/// </summary>
	public virtual void addDamage(int m_min, int m_max) {
		if (addDamageMode == 1) {
			cc2Chash.life = cc2Chash.life - Random.Range(m_min, m_max);
		}
		else if (addDamageMode == 2) {
			cc2Chash.life = cc2Chash.life - Random.Range(m_min + 20, m_max + 20);
		}
		gameLvDamage();
	}
	
	/// <summary>
	/// Stage above 60 gives mode 2 and 41 to 60 gives mode 1. Since there is no mode 3, late stages
	/// get a smaller stomp bonus than the other parts do.
	/// </summary>
	public virtual void damageModeFix() {
		var CurrentStage = PlayerPrefs.GetInt("currentStage", 1);
		if (CurrentStage > 60) {
			addDamageMode = 2;
		}
		else if (CurrentStage > 40) {
			addDamageMode = 1;
		}
	}
	
	/// <summary>
	/// Mirrors the other scripts: 10 or 20 at level 3, and 5 or 10 at level 2.
	/// </summary>
	public virtual void gameLvDamage() {
		if (gameLv == 3) {
			if (cc2Chash.titanFlg) {
				cc2Chash.life = cc2Chash.life - 10;
			}
			else {
				cc2Chash.life = cc2Chash.life - 20;
			}
		}
		else if (gameLv == 2) {
			if (cc2Chash.titanFlg) {
				cc2Chash.life = cc2Chash.life - 5;
			}
			else {
				cc2Chash.life = cc2Chash.life - 10;
			}
		}
	}
	
	public virtual void playSe(AudioSource m_audio) {
		audio.clip = m_audio.clip;
		audio.Play();
	}
}
