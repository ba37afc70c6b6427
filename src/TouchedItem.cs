/*
 * Pickup trigger. On contact with the player it restores blade, gas or life, adds coin points, or
 * records a keyword item in PlayerPrefs. The item's own name decides which of these happens. Caps
 * and amounts come from the player's stats snapshotted at Start and from a coin value set one
 * second later by stage. Keyword items already collected are destroyed with their parent on Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TouchedItem : MonoBehaviour
{
	private ConChara2 CC2cash;
	private int lifeChash;
	private int bladeChash;
	private int GasChash;
	private int coinLv;
	public AudioSource se_touch;
	public AudioSource se_coin;
	public AudioSource se_spItem;

	public virtual IEnumerator Start() {
		// Runs before anything else, so an already collected keyword removes its whole parent
		// before the AudioSource or stats are set up.
		deleteKeyWord();
		gameObject.AddComponent(typeof(AudioSource));
		// In the "run" level CC2cash stays null and coinLv stays 0, so itemEffect has no player to
		// act on there.
		if (Application.loadedLevelName != "run") {
			CC2cash = GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2") as ConChara2;
			// Stats at Start serve both as refill base and as cap. This assumes the player is at
			// full values when the item starts.
			lifeChash = CC2cash.life;
			GasChash = CC2cash.guss;
			bladeChash = CC2cash.blade;
			// coinLv is set only after this one-second wait. A coin touched earlier adds 0.
			yield return new WaitForSeconds(1);
			itemLv();
		}
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			itemEffect();
			// Moved far away rather than destroyed, which keeps the AudioSource alive to finish
			// the sound. Only keyword items get their parent destroyed, one second later.
			transform.position = new Vector3(0, 500, 0);
			if (isKeyWordItem()) {
				StartCoroutine_Auto(DestroyParent());
			}
		}
	}
	
	public virtual void itemEffect() {
		if (name == "blade") {
			playSe(se_touch);
			// Refills a third of the snapshot, capped at it. With bladeChash 9, blade 8 becomes 11
			// and is then clamped to 9.
			CC2cash.blade = CC2cash.blade + bladeChash / 3;
			if (CC2cash.blade > bladeChash) {
				CC2cash.blade = bladeChash;
			}
		}
		else if (name == "coin") {
			playSe(se_coin);
			CC2cash.point = CC2cash.point + coinLv;
		}
		else if (name == "gas_bonbe") {
			playSe(se_touch);
			// Integer division, so a snapshot below 4 refills nothing.
			CC2cash.guss = CC2cash.guss + GasChash / 4;
			if (CC2cash.guss > GasChash) {
				CC2cash.guss = GasChash;
			}
		}
		else if (name == "life_box") {
			playSe(se_touch);
			// A fifth of the start life, capped. With lifeChash 100, life 90 becomes 110 and is
			// clamped to 100.
			CC2cash.life = CC2cash.life + lifeChash / 5;
			if (CC2cash.life > lifeChash) {
				CC2cash.life = lifeChash;
			}
		}
		else if (isKeyWordItem()) {
			playSe(se_spItem);
			saveKeyWord();
		}
	}
	
	public virtual void itemLv() {
		// GetInt with no default returns 0 when the key is unset, so stage 0 leaves coinLv at 0
		// outside the tutorial.
		var stage = PlayerPrefs.GetInt("currentStage");
		if (Application.loadedLevelName == "tutrial") {
			coinLv = 5;
		}
		else if (stage > 40) {
			coinLv = 90;
		}
		else if (stage > 35) {
			coinLv = 80;
		}
		else if (stage > 30) {
			coinLv = 70;
		}
		else if (stage > 25) {
			coinLv = 60;
		}
		else if (stage > 20) {
			coinLv = 50;
		}
		else if (stage > 15) {
			coinLv = 40;
		}
		else if (stage > 10) {
			coinLv = 30;
		}
		else if (stage > 5) {
			coinLv = 20;
		}
		else if (stage > 0) {
			coinLv = 10;
		}
		// The final value per coin is tripled. For example, stage 12 gives 30 * 3 = 90, and the
		// tutorial gives 5 * 3 = 15.
		coinLv *= 3;
	}
	
	public virtual bool isKeyWordItem() {
		// The ternary returns true only when the name equals one of the nine keyword names.
		return name != "katikuno" && name != "an" && name != "nei" && name != "kyogino" && name != "han" && name != "ei" && name != "siseru" && name != "garouno" && name != "jiyuuwo" ? false : true;
	}
	
	/// <summary>
	/// Writes a flag of 1 per keyword. deleteKeyWord reads the same keys in later Starts.
	/// </summary>
	public virtual void saveKeyWord() {
		if (name == "katikuno") {
			PlayerPrefs.SetInt("keyKatikuno", 1);
		}
		else if (name == "an") {
			PlayerPrefs.SetInt("keyAn", 1);
		}
		else if (name == "nei") {
			PlayerPrefs.SetInt("keyNei", 1);
		}
		else if (name == "kyogino") {
			PlayerPrefs.SetInt("keyKyogino", 1);
		}
		else if (name == "han") {
			PlayerPrefs.SetInt("keyHan", 1);
		}
		else if (name == "ei") {
			PlayerPrefs.SetInt("keyEi", 1);
		}
		else if (name == "siseru") {
			PlayerPrefs.SetInt("keySiseru", 1);
		}
		else if (name == "garouno") {
			PlayerPrefs.SetInt("keyGarouno", 1);
		}
		else if (name == "jiyuuwo") {
			PlayerPrefs.SetInt("keyJiyuuwo", 1);
		}
	}
	
	/// <summary>
	/// Names outside the nine keywords match no branch and leave the object in place.
	/// </summary>
	public virtual void deleteKeyWord() {
		if (name == "katikuno") {
			if (PlayerPrefs.GetInt("keyKatikuno", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "an") {
			if (PlayerPrefs.GetInt("keyAn", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "nei") {
			if (PlayerPrefs.GetInt("keyNei", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "kyogino") {
			if (PlayerPrefs.GetInt("keyKyogino", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "han") {
			if (PlayerPrefs.GetInt("keyHan", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "ei") {
			if (PlayerPrefs.GetInt("keyEi", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "siseru") {
			if (PlayerPrefs.GetInt("keySiseru", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "garouno") {
			if (PlayerPrefs.GetInt("keyGarouno", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
		else if (name == "jiyuuwo") {
			if (PlayerPrefs.GetInt("keyJiyuuwo", 0) == 1) {
				Destroy(transform.parent.gameObject);
			}
		}
	}
	
	public virtual void playSe(AudioSource m_audio) {
		audio.clip = m_audio.clip;
		audio.Play();
	}
	
	/// <summary>
	/// The one-second delay lets the pickup sound play before the parent, and this object with it,
	/// is destroyed.
	/// </summary>
	public virtual IEnumerator DestroyParent() {
		yield return new WaitForSeconds(1);
		Destroy(transform.parent.gameObject);
	}
}
