/*
 * Runs a character-select screen. Start finds the scene objects, then darkens characters whose
 * unlock conditions saved in PlayerPrefs are not met and removes their BoxCollider. It then shows
 * group 1 and polls touches every 0.05 seconds. A touch ray that hits a character stores its
 * number under "charaSelect", plays a sound, animates the character or swaps it for a summon
 * model, and after two seconds loads the level picked from "currentStage". Hitting ToGroup1 or
 * ToGroup2 only switches which group is shown. Update separately returns to "selectLv" when the
 * Android back key is held.
 */
using UnityEngine;
using System.Collections;

public class SelectChara : MonoBehaviour {
	
	/// <summary>
	/// Set once a touch has been turned into a ray, and cleared only when no fingers are down, so a
	/// held touch is acted on in one poll rather than in every poll.
	/// </summary>
	private bool oneTopFlg;
	
	private Ray ray;
	
	private RaycastHit hit;
	
	private Vector3 touchPos;
	private GameObject group1;
	private GameObject group2;
	
	private GameObject toGroup1;
	private GameObject toGroup2;
	
	private GameObject sd_almin;
	private GameObject sd_eren;
	private GameObject sd_mikasa;
	
	public AudioSource se_charaSelect;
	public IEnumerator Start() {
			
		// Screen point used to build the ray in every poll that has no new touch, in place of the
		// pointer position.
		touchPos=new Vector3(-1000,-1000,1000);
		group1 = GameObject.Find("CharaGroup");
		group2 = GameObject.Find("CharaGroup2");
	
		toGroup1 = GameObject.Find("ToGroup1");
		toGroup2 = GameObject.Find("ToGroup2");				
		
		//sd召喚キャラ
		sd_almin = GameObject.Find("Sd_almin2");
		sd_eren = GameObject.Find("Sd_eren2");
		sd_mikasa = GameObject.Find("Sd_mikasa2");
		
		sd_almin.animation["pose"].wrapMode =WrapMode.Loop;
		sd_eren.animation["pose"].wrapMode =WrapMode.Loop;
		sd_mikasa.animation["pose"].wrapMode =WrapMode.Loop;
				
		// Gives this object the AudioSource that playSe reaches through the audio property;
		// se_charaSelect only supplies the clip.
		this.gameObject.AddComponent(typeof(AudioSource));
		
		// charaUse runs before groupChange because GameObject.Find returns only active objects, so
		// notUse must find group 2 and the SD characters before they are deactivated.
		charaUse();//キャラ解除状態にあたって
		groupChange(1);
		yield return new WaitForSeconds(0.3f);
		
	    while(true){
    		if(Input.touchCount==0){oneTopFlg=false;}
	       	// Only the first poll after fingers go down casts at the pointer; later polls while
	       	// the touch is held fall back to touchPos.
	       	if(Input.touchCount>=1 && oneTopFlg==false){ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	       	    oneTopFlg=true;
	       	}else{ray = Camera.main.ScreenPointToRay (touchPos);}
	       	
            // Colliders farther than 50 units along the ray are ignored.
            if (Physics . Raycast ( ray , out hit , 50 )) {
                if(hit.transform.gameObject.name == "almin"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "eren"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "mikasa"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "veltlt"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "liner"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "rivai"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "ani"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "kurisuta"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "yumiru"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "almin_lv2"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "eren_lv2"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "mikasa_lv2"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "rivai_lv2"){
                    CharaSelect(hit.transform.gameObject.name);
                }else if(hit.transform.gameObject.name == "sd_almin"){
                    CharaSelect(hit.transform.gameObject.name);
                    sd_almin.SetActiveRecursively(true);
                }else if(hit.transform.gameObject.name == "sd_eren"){
                    CharaSelect(hit.transform.gameObject.name);
                    sd_eren.SetActiveRecursively(true);
                }else if(hit.transform.gameObject.name == "sd_mikasa"){
                    CharaSelect(hit.transform.gameObject.name);
                    sd_mikasa.SetActiveRecursively(true);
                }else if(hit.transform.gameObject.name == "hanji"){
                    CharaSelect(hit.transform.gameObject.name);
                }
                
                //グループ切り替え
                if(hit.transform.gameObject.name == "ToGroup1"){
                    groupChange(1);
                }else if(hit.transform.gameObject.name == "ToGroup2"){
                    groupChange(2);
                }else{
                
                    //音声
                    playSe(se_charaSelect);
                    
                    // Normal characters loop their pose animation. A tapped SD button is
                    // deactivated, and a ChangeSmoke prefab is spawned at its position.
                    if(!sdChara(hit.transform.gameObject.name)){
                        hit.transform.gameObject.animation["pose"].wrapMode =WrapMode.Loop;
                        hit.transform.gameObject.animation.CrossFade("pose");
                    }else{
                        hit.transform.gameObject.SetActiveRecursively(false);
                        Instantiate(Resources.Load("ChangeSmoke", typeof(GameObject)), hit.transform.position, Quaternion.identity);
                    }
                    
    				Resources.UnloadUnusedAssets();
	       		    // Gives the pose animation or the smoke two seconds before the level loads.
	       		    yield return new WaitForSeconds(2);
	
    			    // A missing "currentStage" reads as 0. Values above 41 load "outStage"; for
    			    // example 42 loads "outStage", while 41 or 0 load "1".
    			    int tmpStLv= PlayerPrefs.GetInt("currentStage");
    			    if(tmpStLv > 41){
    		            Application.LoadLevel("outStage");//通常ステージへ
    			    }else{
    			    	Application.LoadLevel("1");
    			    }
                }
                
            }
            // The loop polls about twenty times per second rather than every frame.
            yield return new WaitForSeconds(0.05f);
	    }
	    	    
	}
	
	public void Update(){
 		if(Application.platform == RuntimePlatform.Android){
            if(Input.GetKey(KeyCode.Escape)){
   		    Resources.UnloadUnusedAssets();
                Application.LoadLevel("selectLv");
            }	 
		}
	}
	/// <summary>
	/// Names not in the list keep the default of 1, which is the same number as eren.
	/// </summary>
	public void CharaSelect(string m_name){//キャラ名からplayerPrefにキャラ番号を格納
		int tmpChara=1;
		if(m_name =="eren"){tmpChara =1;	
		}else if(m_name == "mikasa"){tmpChara =2;
		}else if(m_name =="almin"){tmpChara=3;
		}else if(m_name =="veltlt"){tmpChara=4;
		}else if(m_name =="liner"){tmpChara=5;
		}else if(m_name =="rivai"){tmpChara=6;
		}else if(m_name =="ani"){tmpChara=7;
		}else if(m_name =="kurisuta"){tmpChara=8;
		}else if(m_name =="yumiru"){tmpChara=9;
		}else if(m_name =="hanji"){tmpChara=10;
		}else if(m_name =="almin_lv2"){tmpChara=11;
		}else if(m_name =="eren_lv2"){tmpChara=12;
		}else if(m_name =="mikasa_lv2"){tmpChara=13;
		}else if(m_name =="rivai_lv2"){tmpChara=14;
		}else if(m_name == "sd_almin"){tmpChara=15;
		}else if(m_name == "sd_eren"){tmpChara=16;
		}else if(m_name == "sd_mikasa"){tmpChara=17;
		}
		PlayerPrefs.SetInt("charaSelect",tmpChara);
	}
	/// <summary>
	/// smesh is only a placeholder argument: notUse assigns to its own copy of the parameter, so
	/// smesh stays null here.
	/// </summary>
	public void charaUse(){//使用してないキャラを黒くする
	    SkinnedMeshRenderer smesh = null;
	
	    // Each of these characters is unlocked only when all three of its keys read exactly 1.
	    if(!isKeyCompleate(getKeyWord("keyKatikuno"),getKeyWord("keyAn"),getKeyWord("keyNei"))){ notUse("veltlt",smesh);}
	    if(!isKeyCompleate(getKeyWord("keyKyogino"),getKeyWord("keyHan"),getKeyWord("keyEi"))){ notUse("liner",smesh);}
	    if(!isKeyCompleate(getKeyWord("keySiseru"),getKeyWord("keyGarouno"),getKeyWord("keyJiyuuwo"))){ notUse("ani",smesh);}
	    // rivai is unlocked only when "almin20" and "almin40" are both nonzero.
	    if(PlayerPrefs.GetInt("almin20",0)==0 || PlayerPrefs.GetInt("almin40") ==0){ notUse("rivai",smesh);}
	    
	    //進化キャラ
	    int tmpLvChara=PlayerPrefs.GetInt("lvChara",1);//default lv=1持ち越し
	    // Each higher level unlocks one more character: 2 almin_lv2, 3 eren_lv2, 4 mikasa_lv2, 5
	    // sd_almin, 6 sd_eren. Any value outside 1 to 6, such as 7 or 0, locks none of these six.
	    if(tmpLvChara==1){notUse("mikasa_lv2",smesh);notUse("eren_lv2",smesh);notUse("almin_lv2",smesh);notUse("sd_almin",smesh);notUse("sd_eren",smesh);notUse("sd_mikasa",smesh);
	        
	    }else if(tmpLvChara==2){notUse("mikasa_lv2",smesh);notUse("eren_lv2",smesh);notUse("sd_almin",smesh);notUse("sd_eren",smesh);notUse("sd_mikasa",smesh);
	    }else if(tmpLvChara==3){notUse("mikasa_lv2",smesh);notUse("sd_almin",smesh);notUse("sd_eren",smesh);notUse("sd_mikasa",smesh);
	    }else if(tmpLvChara==4){notUse("sd_almin",smesh);notUse("sd_eren",smesh);notUse("sd_mikasa",smesh);
	    }else if(tmpLvChara==5){notUse("sd_eren",smesh);notUse("sd_mikasa",smesh);
	    }else if(tmpLvChara==6){notUse("sd_mikasa",smesh);
	    }
	    
	   
	    if(PlayerPrefs.GetInt("kurisutaUse",0)==0){notUse("kurisuta",smesh);}//クリスタ
	
	    // Counts must reach the threshold to unlock: 19 for yumiru, 49 for rivai_lv2, 20 for
	    // hanji. For example, a kurisutaToubatu of 18 keeps yumiru locked.
	    if(PlayerPrefs.GetInt("kurisutaToubatu",0)<19){notUse("yumiru",smesh);}
	    if(PlayerPrefs.GetInt("erenToubatu",0)<49){notUse("rivai_lv2",smesh);}//リヴァイ
	    if(PlayerPrefs.GetInt("killKikou",0)<20){notUse("hanji",smesh);}//はじ
	}
	
	/// <summary>
	/// Returns true only when all three values equal exactly 1. A value of 2 counts as not
	/// complete, and the != false comparisons behave the same as the plain flags.
	/// </summary>
	public bool isKeyCompleate(int m_key1,int m_key2,int m_key3){//キャラ解除条件が完了している:ture= 黒くなくてもよい
	    bool tmpFlg1 = false;
	    bool tmpFlg2 = false;
	    bool tmpFlg3 = false;
	    
	    if(m_key1==1){ tmpFlg1=true;}
	    if(m_key2==1){ tmpFlg2=true;}
	    if(m_key3==1){ tmpFlg3=true;}
	    
	    return(tmpFlg1&&tmpFlg2!=false&&tmpFlg3!=false);

	}
	
	/// <summary>
	/// Keys that have never been saved read as 0, which isKeyCompleate treats as locked.
	/// </summary>
	public int getKeyWord(string m_str){//付与playerPrefを返す 解除状態
	    int tmp=0;
	    tmp =PlayerPrefs.GetInt(m_str,0);
	    return tmp;
	}
	
	/// <summary>
	/// The named object must be active and hold a SkinnedMeshRenderer on itself or a child. Red,
	/// blue and green are zeroed while alpha is kept, which leaves the colour black. Reading
	/// material gives this renderer its own material instance, so other renderers sharing the
	/// material keep their colour.
	/// </summary>
	public void notUse(string m_name,SkinnedMeshRenderer m_mesh){//黒くする
	    GameObject Character = GameObject.Find(m_name);
	    m_mesh=Character.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
	    Color tmpColor = m_mesh.material.color;
	    tmpColor.r=0;
	    m_mesh.material.color = tmpColor;
	    tmpColor = m_mesh.material.color;
	    tmpColor.b=0;
	    m_mesh.material.color = tmpColor;
	    tmpColor = m_mesh.material.color;
	    tmpColor.g=0;
	    m_mesh.material.color = tmpColor;
	
	    // Removing the BoxCollider means the touch raycast cannot pick a locked character through
	    // that collider.
	    Destroy(Character.GetComponent(typeof(BoxCollider)));
	}
	
	/// <summary>
	/// Each group shows the button that leads to the other group. Values other than 1 or 2 leave
	/// the groups and buttons as they were, but still hide the three SD summon models.
	/// </summary>
	public void groupChange(int m_group){//charaGropu1,2の画像表示を切り替える
	    if(m_group==1){
	        group1.SetActiveRecursively(true);
	        group2.SetActiveRecursively(false);
	        toGroup1.active = false;
	        toGroup2.active =true;
	    }else if(m_group==2){
	        group1.SetActiveRecursively(false);
	        group2.SetActiveRecursively(true);
	        toGroup1.active = true;
	        toGroup2.active =false;
	    }
	    
	    sd_almin.SetActiveRecursively(false);
	    sd_eren.SetActiveRecursively(false);
	    sd_mikasa.SetActiveRecursively(false);
	    
	}
	
	public bool sdChara(string m_str){//sd召喚キャラが選択されているか 選択:true
	    return (m_str=="sd_almin" || m_str=="sd_eren" || m_str=="sd_mikasa");
	}
	
	/// <summary>
	/// Copies the clip from the given source into this object's own AudioSource and plays it there.
	/// </summary>
	public void playSe(AudioSource m_audio){
	    audio.clip =  m_audio.clip;
        audio.Play();
    
    }
	public void Main () {
	
	}
}
