/*
 * On hitting the object named Ground or anything tagged Enemy while z is above 1, spawns the
 * myExprotion prefab, plays a sound, and moves to z -1 with zero velocity, so later collisions
 * fail the z check.
 */
using UnityEngine;

[System.Serializable]
public class ConHoudan : MonoBehaviour
{
	public AudioSource se_exprotion;
	
	public virtual void Start()
	{
		gameObject.AddComponent(typeof(AudioSource));
	}
	
    public virtual void Update()
	{
	}
	
	public virtual void OnCollisionEnter(Collision col)
	{
		if (transform.position.z > 1)
		{
			if (col.gameObject.name == "Ground" || col.gameObject.tag == "Enemy")
			{
				Instantiate(Resources.Load("myExprotion", typeof(GameObject)), transform.position, Quaternion.identity);
				playSe(se_exprotion);
				transform.position = new Vector3(transform.position.x, transform.position.y, -1);
				rigidbody.velocity = Vector3.zero;
			}
		}
	}
	
	public virtual void playSe(AudioSource m_audio)
	{
		// Takes only the clip from m_audio and plays it on the AudioSource added in Start.
		audio.clip = m_audio.clip;
		audio.Play();
	}
}
