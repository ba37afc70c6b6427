/*
 * Drives a networked enemy character that the owning player controls by touch. Start caches
 * references, rolls a movement speed, and, only when the parent PhotonView is locally owned,
 * starts animeCheck, rolls a random size unless the character is a special titan, and sets the
 * camera offset. It then loops every 0.03 s, holding the local x and z at zero and, for the owner
 * while CC2chash.loopFlg is set, raycasting touches against layer 8 to start attack clips or
 * answer the menu that Update opens. The order matters because sizeChange renames the object and
 * cameraOffset reads that name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerEnemy : MonoBehaviour
{
	/// <summary>
	/// While true, touches are ignored and the ray is cast from touchPos instead; it is cleared on
	/// any pass with no touches.
	/// </summary>
	public bool oneTopFlg;
	public Ray ray;
	public RaycastHit hit ;
	/// <summary>
	/// Start sets this to (1000,1000,1000) and uses it as the screen point for the fallback ray.
	/// </summary>
	public Vector3 touchPos;
	private GameObject chara;
	private ConChara2 CC2chash;
	private Transform myTrans ;
	/// <summary>
	/// Holds an EnemyAnimeState value as a byte, written by animeCheck every 0.05 s; it keeps its
	/// last value when none of the listed clips is playing.
	/// </summary>
	public  byte animeState ;
	public EnemyAnimeState enumAnime;
	private GameObject menuObj;
	private PhotonView parentPV;

	public virtual IEnumerator Start(){
		parentPV =  (PhotonView)transform.parent.gameObject.GetComponent( typeof(PhotonView));
		touchPos = new Vector3(1000, 1000, 1000);
		chara = gameObject;
		CC2chash =  (ConChara2)GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent( "ConChara2" );
		myTrans = transform;
		// changeSpeed runs before sizeChange, so it sees the original name, while cameraOffset
		// runs after it and sees "3", "6", "9" or "15" for regular titans.
		changeSpeed();
		if(parentPV.isMine){
		StartCoroutine_Auto (animeCheck());
		
		if(!isSPtitan())sizeChange();

		cameraOffset();
		}
		while( true ){
			// Clearing local x and z each pass keeps the character on its parent's vertical axis
			// and leaves only y free.
			Vector3 localPos = myTrans.localPosition;
			localPos.x = 0;
			myTrans.localPosition = localPos;
			localPos = myTrans.localPosition;
			localPos.z = 0;
			myTrans.localPosition = localPos;
		if(parentPV.isMine && CC2chash.loopFlg){
			// Mirrored on every owned pass so ConChara2 knows whether one of the four attack clips
			// is still playing.
			if(isAttack())CC2chash.isPlayerEnemyATK = true;
			else CC2chash.isPlayerEnemyATK = false;
			if(Input.touchCount == 0)oneTopFlg = false;
			int count = Input.touchCount;
			for (int i = 0; i < count; i++) {
				Touch touch = Input.GetTouch(i);
				if(Input.touchCount >= 1 && !oneTopFlg)ray = Camera.main.ScreenPointToRay (touch.position);
				else ray = Camera.main.ScreenPointToRay (touchPos);
				
				// Only colliders on layer 8 within 100 units can be hit.
				int layerMask = (1 << 8);
				
				if (Physics.Raycast (ray, out hit,100,layerMask)) {
					// Each GUI name crossfades into one attack clip and queues "wark2" after it;
					// the isAttack check keeps a running attack from being restarted.
					if(hit.transform.gameObject.name == "GUI_WireL" && !isAttack()){
						chara.animation.CrossFade("headSliding");
						chara.animation.CrossFadeQueued("wark2");
					}
					if(hit.transform.gameObject.name == "GUI_WireR" && !isAttack()){
						chara.animation.CrossFade("maepaku");
						chara.animation.CrossFadeQueued("wark2");
					}
					if(hit.transform.gameObject.name == "GUI_Jump" && !isAttack()){
						chara.animation.CrossFade("humituke");
						chara.animation.CrossFadeQueued("wark2");
					}
					if(hit.transform.gameObject.name == "GUI_Attack" && !isAttack()){
						chara.animation.CrossFade("asimoto");
						chara.animation.CrossFadeQueued("wark2");
					}
					// "Bt_yes" sets hitWeekFlg on ConTitan2's CTWcash, and "Bt_no" destroys the
					// menu that Update created.
					if(hit.transform.gameObject.name == "Bt_yes")((ConTitan2)GetComponent( typeof(ConTitan2) )).CTWcash.hitWeekFlg = true;
					else if(hit.transform.gameObject.name == "Bt_no")Destroy (menuObj.gameObject);
				}
			}
			}
			yield return new WaitForSeconds (0.03f);
		}
	}
	
	public virtual void Update(){
		if(Application.platform == RuntimePlatform.Android){
		// The menuObj null check means Escape opens at most one menu at a time.
		if(Input.GetKey (KeyCode.Escape) && menuObj == null && parentPV.isMine){
			menuObj = (GameObject)Instantiate( (GameObject)Resources.Load("MenuObj",typeof(GameObject)));
		}
			}
	}
	
	public virtual void animeCon(){
		// Setting the attack clips to play once lets isAttack turn false when they end; "down"
		// also plays at 0.7 speed.
		chara.animation["asimoto"].wrapMode = WrapMode.Once;
		chara.animation["headSliding"].wrapMode = WrapMode.Once;
		chara.animation["humituke"].wrapMode = WrapMode.Once;
		chara.animation["maepaku"].wrapMode = WrapMode.Once;
		chara.animation["down"].wrapMode = WrapMode.Once;
		chara.animation["down"].speed = 0.7f;
	}
	
	public virtual bool isAttack(){
		return  (chara.animation.IsPlaying("asimoto") || chara.animation.IsPlaying("headSliding") || chara.animation.IsPlaying("humituke") || chara.animation.IsPlaying("maepaku"));
	}
	
	public virtual IEnumerator animeCheck(){
		while( true ){
			// Tested in order, so "wark2" wins whenever it plays alongside another clip, such as
			// during a crossfade.
			if(chara.animation.IsPlaying("wark2"))animeState = (byte)EnemyAnimeState.wark2;
			else if(chara.animation.IsPlaying("asimoto"))animeState = (byte)EnemyAnimeState.asimoto;
			else if(chara.animation.IsPlaying("down"))animeState = (byte)EnemyAnimeState.down;
			else if(chara.animation.IsPlaying("headSliding"))animeState = (byte)EnemyAnimeState.headSliding;
			else if(chara.animation.IsPlaying("humituke"))animeState = (byte)EnemyAnimeState.humituke;
			else if(chara.animation.IsPlaying("maepaku"))animeState = (byte)EnemyAnimeState.maepaku;
			yield return new WaitForSeconds (0.05f);
		}
	}
	
	public virtual void changeSpeed(){
		CameraRelativeControl cc = (CameraRelativeControl)transform.parent.gameObject.GetComponent( typeof(CameraRelativeControl));
		string name = gameObject.name;
		// Integer Random.Range excludes its max, so regular titans get 10–24, "titan_woman" 20–39,
		// "titan_super" 8–17 and the other special titans 15–29.
		if(!isSPtitan())cc.speed = UnityEngine.Random.Range(10, 25);
		else if(name == "titan_woman")cc.speed = UnityEngine.Random.Range(20, 40);
		else if(name == "titan_super")cc.speed = UnityEngine.Random.Range(8, 18);
		else cc.speed = UnityEngine.Random.Range(15, 30);
	}
	
	public virtual void cameraOffset(){
		Transform cameraOffsetObj = GameObject.Find("CameraOffset").transform;
		Vector3 offsetPos;
		// Only the camera offset's height is set from the name, from 3 for "3" up to 110 for
		// "titan_super"; unknown names leave it unchanged.
		if(gameObject.name == "3"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 3;
			cameraOffsetObj.position = offsetPos;
		}else if(gameObject.name == "6"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 9;
			cameraOffsetObj.position = offsetPos;
		}else if(gameObject.name == "9"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 19;
			cameraOffsetObj.position = offsetPos;
		}else if(gameObject.name == "15"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 25;
			cameraOffsetObj.position = offsetPos;
		}else if(gameObject.name == "titan_armor"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 41;
			cameraOffsetObj.position = offsetPos;
		}else if(gameObject.name == "titan_woman"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 38;
			cameraOffsetObj.position = offsetPos;
		}else if(gameObject.name == "titan_super"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 110;
			cameraOffsetObj.position = offsetPos;
		}else if(gameObject.name == "titan_biest"){
			offsetPos = cameraOffsetObj.position;
			offsetPos.y = 55;
			cameraOffsetObj.position = offsetPos;
		}
	}
	
	public virtual void sizeChange(){
		// Range(1, 5) yields 1–4 with equal odds: 4 gives scale 2 and the name "15", 3 gives 1.5
		// and "9", 2 gives 1 and "6", and 1 gives 0.5 and "3".
		byte sizeR = (byte)UnityEngine.Random.Range(1, 5);
		if(sizeR == 4){
			transform.localScale = new Vector3(2, 2, 2);
			gameObject.name = "15";
		}
		else if(sizeR == 3){
			transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			gameObject.name = "9";
		}
		else if(sizeR == 2){
			transform.localScale = new Vector3(1, 1, 1);
			gameObject.name = "6";
		}else{
			transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			gameObject.name = "3";
		}
	}
	
	public virtual bool isSPtitan(){
		string name = gameObject.name;
		// A plain name match, so once sizeChange has renamed an object it no longer counts as
		// special.
		if(name == "titan_armor" || name == "titan_woman" || name == "titan_super" || name == "titan_biest")return true;
		else return false;
	}
}
