/*
 * Runs one enemy in a cannon mini-game through the Start coroutine, which moves it toward smaller
 * z every 0.05 s until the stage object's loopFlg turns false. An enemy that passes z 10 is sent
 * back far away with a new random mesh and speed, plays a sound and takes 10 from the stage's
 * life. A collision with an AttackEria object sets deadFlg, and the loop then fades the enemy out,
 * respawns it and restores its opacity. The saved gameLV value sets the speed cap and x range
 * before the first respawn, and at the end of the loop the enemy fades out and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ConTaihouTitan : MonoBehaviour 
{

		private bool deadFlg;
		private Transform thisPos;
		private int speed = 100;
		private MiniGameStage_taihou MGSTchash;
		private float posXmin  = -40;
		private float posXmax  = 71;
		/// <summary>
		/// Exclusive upper bound for the random speed; 201 is kept only when gameLV is not 1, 2 or
		/// 3.
		/// </summary>
		private int speedMax  = 201;

		public AudioSource se_damage;
		
		// Use this for initialization
		void Awake () 
		{
				// The big face enemy is removed when the saved level is 1; when no level is saved,
				// the default of 2 keeps it.
				if(isBigFace() ==true && PlayerPrefs.GetInt("gameLV",2) ==1)
				{
						Destroy(this.gameObject);
				}
		}
		IEnumerator Start () 
		{

				// playSe plays through the audio property, so it depends on the AudioSource added
				// here.
				gameObject.AddComponent(typeof(AudioSource));
				animation["down"].wrapMode = WrapMode.Once;
				animation["down"].speed = 0.7f;
			
				thisPos = transform;
				// Must run before changePos, which reads posXmin, posXmax and speedMax.
				gameLvCon(); //timer設定に合わせてスピードを調整
				changePos();
				changeMesh();

				SkinnedMeshRenderer rootObj = null;
				int damage = 10;
				MGSTchash = (MiniGameStage_taihou)GameObject.Find("CameraGUI").GetComponent(typeof(MiniGameStage_taihou));

			
				while(MGSTchash.loopFlg )
				{
						Vector3 movePos = thisPos.position;
						movePos.z = thisPos.position.z - (speed*Time.deltaTime);
						thisPos.position = movePos;
						if(thisPos.position.z < 10)
						{
								//遠くにいったら移動、rand関数で表示数を決める
								changePos();
								changeMesh();
						 		playSe(se_damage);
								// Each enemy that gets through costs 10 life.
								MGSTchash.life = MGSTchash.life - damage;
						}
				
						yield return new WaitForSeconds(0.05f);
					
						// The flag is set by OnCollisionEnter while this coroutine waits.
						if(deadFlg)
						{
								//落ちるモーション
								rootObj = (SkinnedMeshRenderer)transform.GetComponentInChildren(typeof(SkinnedMeshRenderer));
								// A transparent shader is needed for the alpha fade to be visible.
								rootObj.material.shader = Shader.Find("Transparent/Diffuse");

								// Alpha falls by 2*deltaTime every 0.1 s, so with a deltaTime of
								// 0.02 it drops 0.04 a step and takes about 23 steps to go from 1
								// to below 0.1.
								while(rootObj.material.color.a  > 0.1f)
								{
										Color fadeColor = rootObj.material.color;
										fadeColor.a = rootObj.material.color.a - (2 *Time.deltaTime);
										rootObj.material.color = fadeColor;

										yield return new WaitForSeconds(0.1f);
								}
								animation.CrossFade("wark2");
								changePos();
								changeMesh();

								yield return new WaitForSeconds(0.1f);

								// Opacity and the opaque shader are restored only after the
								// respawn, so the enemy reappears far away.
								Color resetColor = rootObj.material.color;
								resetColor.a = 1;
								rootObj.material.color = resetColor;
								rootObj.material.shader = Shader.Find("Mobile/Diffuse");

								// Clearing the flag lets hits count again.
								deadFlg = false;
						}
				}
				// Reached once loopFlg is false; the fade matches the one used on death, and then
				// the object is destroyed.
				rootObj = (SkinnedMeshRenderer)transform.GetComponentInChildren(typeof(SkinnedMeshRenderer));
				rootObj.material.shader = Shader.Find("Transparent/Diffuse");

				while(rootObj.material.color.a  > 0.1f)
				{
						Color endColor = rootObj.material.color;
						endColor.a = rootObj.material.color.a - (2 *Time.deltaTime);
						rootObj.material.color = endColor;
						yield return new WaitForSeconds(0.1f);
				}
				Destroy(this.gameObject);
		}
	
		// Update is called once per frame
		void Update () 
		{
		
		}

		void OnCollisionEnter(Collision col)
		{
				//非表示状態で侍のコライジョンにはひっからないようにする
				if(col.gameObject.tag == "AttackEria" && deadFlg == false)
				{
						animation.CrossFade("down");

						deadFlg = true;
				}
		}

		public void changePos () 
		{ 
				//遠くの方をランダムに移動
				int newZ = Random.Range(500,700);
				Vector3 posZ = thisPos.position;
				posZ.z = newZ;
				thisPos.position = posZ;

				// The float overload can return either end of the range.
				float newX = Random.Range(posXmin,posXmax);
				Vector3 posX = thisPos.position;
				posX.x = newX;
				thisPos.position = posX;

				// For example, level 2 gives a speed from 50 to 240.
				speed = Random.Range(50,speedMax);
		}


		public void changeMesh () 
		{ 
				// The big face keeps its own mesh.
				if(isBigFace() == false)
				{
						//オブジェクトのメッシュを変える
						SkinnedMeshRenderer changeMesh  = (SkinnedMeshRenderer)thisPos.GetComponentInChildren(typeof(SkinnedMeshRenderer));
						GameObject otherMesh = null;
						int meshNo = Random.Range(1,11);
						
						if(meshNo == 1)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_short1b", typeof(GameObject))) as GameObject;
						else if(meshNo == 2)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_short2", typeof(GameObject))) as GameObject;
						else if(meshNo == 3)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_short3", typeof(GameObject))) as GameObject;
						else if(meshNo == 4)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_short4", typeof(GameObject))) as GameObject;
						else if(meshNo == 5)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_long", typeof(GameObject))) as GameObject;
						else if(meshNo == 6)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_hage", typeof(GameObject))) as GameObject;
						else if(meshNo == 7)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_short5", typeof(GameObject))) as GameObject;
						else if(meshNo == 8)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_short6", typeof(GameObject))) as GameObject;
						else if(meshNo == 9)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_long2", typeof(GameObject))) as GameObject;
						else if(meshNo == 10)otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_long3", typeof(GameObject))) as GameObject;
						else otherMesh = Instantiate(Resources.Load("mesh/Mesh_N_hage", typeof(GameObject))) as GameObject;
						
						

						// Only the shared mesh is copied into the existing renderer, and the
						// temporary instance is then destroyed.
						MeshFilter otherMeshF = (MeshFilter)otherMesh.GetComponent(typeof(MeshFilter));
						changeMesh.sharedMesh = otherMeshF.sharedMesh;

						Destroy(otherMesh);
				}
		}


		//ビッグフェイス
		public bool isBigFace()
		{
				// The big face is recognised only by its exact object name.
				if(gameObject.name == "titan_big_face1")
				{
						return true;
				}
					return false;
		}

		public void gameLvCon()
		{
				int timerLv = PlayerPrefs.GetInt("gameLV",2); 
				
				if(timerLv == 1)
				{
						speedMax = 161;
						posXmin  = -40;
						posXmax  = 71;
				}
				else if (timerLv == 2)
				{
						speedMax = 241;
						posXmin  = -60;
						posXmax  = 91;
				}
				else if (timerLv == 3)
				{
						speedMax = 301;
						posXmin  = -80;
						posXmax  = 111;
				}
		}
		public void playSe(AudioSource m_audio)
		{
				// Copies the clip onto this object's own AudioSource and plays it there.
				audio.clip = m_audio.clip;
				audio.Play();

		}
}
