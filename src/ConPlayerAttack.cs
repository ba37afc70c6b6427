/*
 * Handles what the player's blade collider touches. Hitting a titan limb costs that limb life and
 * detaches it with ConPart at zero; hitting a titan body, an item box or the tutorial collider
 * plays a slash sound. Most hits wear down the blade count on the ConChara2 from the main camera,
 * and that count also scales limb damage. Online, hits count only during attack animations.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConPlayerAttack : MonoBehaviour
{
	private ConTitan2 CTcash;
	public AudioSource se_zangeki1;
	private int atlLv;
	private ConChara2 CC2cash;
	/// <summary>
	/// Blade count read in Start, used as the full-blade reference when computing damage.
	/// </summary>
	public int bladeMaxChash;
	private GameObject chara;
	private float damageHosei;
	private Transform itemBlade;
	private Transform itemLife;
	private Transform itemGas;
	private Transform itemCoin;
	private PhotonView photonView;
	
	public ConPlayerAttack()
	{
		atlLv = 1;
		damageHosei = 1;
	}
	
	public virtual IEnumerator Start()
	{
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
		CC2cash = (ConChara2) GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2");
		chara = GameObject.FindGameObjectWithTag("Chara");
		bladeMaxChash = CC2cash.blade;
		atlLv = PlayerPrefs.GetInt("lvAtk", 1);
		if (isOnline())
		{
			// Online, the level from PlayerPrefs is replaced after one second by the one held in
			// ConChara2.
			yield return new WaitForSeconds(1);
			atlLv = CC2cash.atlLv;
		}
		// States not listed here keep damageHosei at 1.
		if (CC2cash.charaState == 2)
		{
			damageHosei = 1.5f;
		}
		else if (CC2cash.charaState == 1 || CC2cash.charaState == 9)
		{
			damageHosei = 1.1f;
		}
		else if (CC2cash.charaState == 4)
		{
			damageHosei = 1.4f;
		}
		else if (CC2cash.charaState == 5)
		{
			damageHosei = 1.7f;
		}
		else if (CC2cash.charaState == 6 || CC2cash.charaState == 14)
		{
			damageHosei = 2;
		}
		else if (CC2cash.charaState == 7)
		{
			damageHosei = 1.4f;
		}
		else if (CC2cash.charaState == 11)
		{
			damageHosei = 1.2f;
		}
		else if (CC2cash.charaState == 12)
		{
			damageHosei = 1.3f;
		}
		else if (CC2cash.charaState == 13)
		{
			damageHosei = 1.6f;
		}
		else if (isSDchara() || CC2cash.charaState == 10)
		{
			damageHosei = 1.5f;
		}
		itemBlade = GameObject.Find("blade").transform;
		itemLife = GameObject.Find("life_box").transform;
		itemGas = GameObject.Find("gas_bonbe").transform;
		itemCoin = GameObject.Find("coin").transform;
		// Each pass overwrites the collider size, so only i = atlLv counts: level 5 gives 0.4 by
		// 0.3 by 1.1, and a level below 1 leaves the size unchanged.
		if (!CC2cash.titanFlg && !isSDchara())
		{
			for (float i = 1; i <= atlLv; i += 1)
			{
				colChange(0.3f + i * 0.02f, 0.2f + i * 0.02f, 1 + i * 0.02f);
			}
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnTriggerEnter(Collider c)
	{
		// Offline every contact counts; online, only contacts while isAttack is true.
		if (isAttack() && isOnline() || !isOnline())
		{
			if (c.gameObject.layer == 1 && isPart(c.gameObject))
			{
				GameObject myObj = serachThisTitan(c.gameObject);
				CTcash.taracePlayerFlg = true;
				float per = (UnityScript.Lang.UnityBuiltins.parseFloat(CC2cash.blade) / UnityScript.Lang.UnityBuiltins.parseFloat(bladeMaxChash));
				// Damage scales with the remaining blade share: level 3, blade 50 of 100 and
				// damageHosei 1.5 give 3 × 10 × 0.5 × 1.5 = 22.5, truncated to 22. Results at or
				// below 0 become 1.
				int damage = (int)(atlLv * 10 * per * damageHosei);
				if (damage <= 0)
				{
					damage = 1;
				}
				bladeDown(1, 3);
				destoryPart(myObj, c.gameObject, damage);
			}
			else if (c.tag == "TitanBody")
			{
				if (!audio.isPlaying)
				{
					playSe(se_zangeki1);
				}
				if (!isOnline())
				{
					GameObject myObj = serachThisTitan(c.gameObject);
					// Offline only, the BoxCollider on the object holding ConTitan2 is set to 60
					// by 60 by 120. A kick3 in character state 1 with titanFlg also sets the
					// titan's attack flags.
					colChange(myObj, 60, 60, 120);
					if (CC2cash.titanFlg && CC2cash.charaState == 1 && chara.animation.IsPlaying("kick3"))
					{
						CTcash.attackFlg = true;
						CTcash.buttobasiFlg = true;
					}
				}
				bladeDown(1, 3);
			}
			else if (c.name == "itemBox")
			{
				if (!audio.isPlaying)
				{
					playSe(se_zangeki1);
				}
				if (!CC2cash.titanFlg)
				{
					itemOut(c.transform);
					bladeDown(1, 2);
				}
				// The box moves to a random spot whether or not an item dropped: x -199 to 195, y
				// 60 to 2999, z -100 to 294.
				c.transform.position = new Vector3(UnityEngine.Random.Range(-199, 196), UnityEngine.Random.Range(60, 3000), UnityEngine.Random.Range(-100, 295));
			}
			else if (c.name == "tutrialCol")
			{
				if (!audio.isPlaying)
				{
					playSe(se_zangeki1);
				}
				bladeDown(1, 2);
			}
		}
	}
	
	public virtual void serachConTitan(GameObject m_tmp, GameObject m_obj)
	{
		// Reassigning m_tmp does not reach the caller's variable; only CTcash carries the result.
		m_tmp = m_obj;
		while (m_tmp.GetComponent(typeof(ConTitan2)) == null)
		{
			m_tmp = m_tmp.transform.parent.gameObject;
		}
		CTcash = (ConTitan2) m_tmp.GetComponent(typeof(ConTitan2));
	}
	
	/// <summary>
	/// Walks up parents to the object holding ConTitan2, caches that component in CTcash for
	/// destoryPart, and returns the object.
	/// </summary>
	public virtual GameObject serachThisTitan(GameObject m_obj)
	{
		while (m_obj.GetComponent(typeof(ConTitan2)) == null)
		{
			m_obj = m_obj.transform.parent.gameObject;
		}
		CTcash = (ConTitan2) m_obj.GetComponent(typeof(ConTitan2));
		return m_obj;
	}
	
	public virtual void colChange(float m_x, float m_y, float m_z)
	{
		((BoxCollider)GetComponent(typeof(BoxCollider))).size = new Vector3(m_x, m_y, m_z);
	}
	
	public virtual bool isPart(GameObject m_obj)
	{
		return m_obj.name == "FootL2" || m_obj.name == "FootR2" || m_obj.name == "ArmL2" || m_obj.name == "ArmR2";
	}
	
	public virtual void destoryPart(GameObject m_tmp, GameObject m_obj, int m_damage)
	{
		// A limb that already has ConPart is detached and regrowing, so hits on it do nothing.
		if (m_obj.GetComponent(typeof(ConPart)) == null)
		{
			if (m_obj.name == "FootL2")
			{
				CTcash.footL2 = CTcash.footL2 - m_damage;
				if (CTcash.footL2 <= 0)
				{
					CTcash.footL2 = 0;
					m_obj.AddComponent(typeof(ConPart));
					// Each lost foot removes half the maximum speeds: speed 10 with maxSpeed 10
					// drops to 5, then to 0 for the second foot. Arms leave speed alone.
					CTcash.speed = CTcash.speed - CTcash.maxSpeed / 2;
					CTcash.rotSpeed = CTcash.rotSpeed - CTcash.maxRotSpeed / 2;
				}
			}
			else if (m_obj.name == "FootR2")
			{
				CTcash.footR2 = CTcash.footR2 - m_damage;
				if (CTcash.footR2 <= 0)
				{
					CTcash.footR2 = 0;
					m_obj.AddComponent(typeof(ConPart));
					CTcash.speed = CTcash.speed - CTcash.maxSpeed / 2;
					CTcash.rotSpeed = CTcash.rotSpeed - CTcash.maxRotSpeed / 2;
				}
			}
			else if (m_obj.name == "ArmL2")
			{
				CTcash.armL = CTcash.armL - m_damage;
				if (CTcash.armL <= 0)
				{
					CTcash.armL = 0;
					m_obj.AddComponent(typeof(ConPart));
				}
			}
			else if (m_obj.name == "ArmR2")
			{
				CTcash.armR = CTcash.armR - m_damage;
				if (CTcash.armR <= 0)
				{
					CTcash.armR = 0;
					m_obj.AddComponent(typeof(ConPart));
				}
			}
			if (CTcash.speed < 0)
			{
				CTcash.speed = 0;
			}
			if (CTcash.rotSpeed < 0)
			{
				CTcash.rotSpeed = 0;
			}
		}
	}
	
	public virtual void bladeDown(int m_min, int m_max)
	{
		if (!CC2cash.titanFlg)
		{
			// Integer Random.Range excludes the max, so (1, 3) costs 1 or 2 blade and (1, 2)
			// always costs 1. In titan mode nothing is spent.
			CC2cash.blade = CC2cash.blade - UnityEngine.Random.Range(m_min, m_max);
			if (CC2cash.blade < 0)
			{
				CC2cash.blade = 0;
			}
		}
	}
	
	public virtual void colChange(GameObject m_obj, float m_x, float m_y, float m_z)
	{
		((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size = new Vector3(m_x, m_y, m_z);
	}
	
	public virtual void itemOut(Transform m_pos)
	{
		// Draws 0 to 10. Online, 9 or 10 moves the gas item. Offline, 10 moves the life item, 8 or
		// 9 gas, 5 to 7 blade, 2 to 4 coin, and 0 or 1 nothing. The items are existing objects
		// moved to the box, not new spawns.
		byte itemOutRnd = (byte)UnityEngine.Random.Range(0, 11);
		if (isOnline())
		{
			if (itemOutRnd > 8)
			{
				itemGas.position = m_pos.position;
			}
		}
		else if (itemOutRnd == 10)
		{
			itemLife.position = m_pos.position;
		}
		else if (itemOutRnd > 7)
		{
			itemGas.position = m_pos.position;
		}
		else if (itemOutRnd > 4)
		{
			itemBlade.position = m_pos.position;
		}
		else if (itemOutRnd > 1)
		{
			itemCoin.position = m_pos.position;
		}
	}
	
	public virtual bool isSDchara()
	{
		// States 15 to 17, which skip the level-based collider widening in Start.
		return CC2cash.charaState == 15 || CC2cash.charaState == 16 || CC2cash.charaState == 17;
	}
	
	public virtual bool isOnline()
	{
		return Application.loadedLevelName == "online_stage";
	}
	
	public virtual bool isAttack()
	{
		return CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.ATTACK1 || CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.ATTACK2 || CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.ATTACK3 || CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.JUMPATTACK || CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK1 || CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK2 || CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK3 || CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK4;
	}
	
	public virtual void playSe(AudioSource m_audio)
	{
		audio.clip = m_audio.clip;
		audio.Play();
	}
}
