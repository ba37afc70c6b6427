/*
 * Runs a touch-controlled player in a Unity stage scene, from scene setup to leaving the scene.
 * Awake reads PlayerPrefs to spawn the controller layout, swap in the chosen character, set stats,
 * lighting, music, stage and enemies. Start then runs a coroutine loop that raycasts every touch
 * against GUI buttons and turns hits into movement, wire, jump, attack and transformation
 * commands. Attacks go through attackPatern, which starts a hitbox coroutine and can lengthen the
 * next loop wait. When checkGameEnd clears loopFlg the loop exits, a win or lose animation plays,
 * a black curtain fades in, an interstitial may show, points are saved and another scene loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class ConChara2 : MonoBehaviour
{
    //boo内変数
    public bool oneTopFlg;
    /// <summary>
    /// Ray and hit are fields, not locals, because slideOffset reads the current hit to move
    /// whichever GUI knob was touched.
    /// </summary>
    public Ray ray;
    public RaycastHit hit;
    /// <summary>
    /// Screen position used as the ray origin in place of the live touch when oneTopFlg is set;
    /// Start parks it at (1000, 1000, 1000).
    /// </summary>
    public Vector3 touchPos;
    public GameObject GUI_CharaCon;
    /// <summary>
    /// Rest position of the movement knob, captured in Start; the knob snaps back here when no
    /// finger is down, and slideOffset clamps around it.
    /// </summary>
    public Vector3 GUI_CharaConPos;
    public GameObject GUI_CameraCon;
    public Vector3 GUI_CameraConPos;
    /// <summary>
    /// Cached RittaiKidou2 from the "Rittai" object; the wire buttons and transformation set its
    /// wireLbReturn and wireRbReturn flags, and its left wire's kinematic state gates
    /// transformation.
    /// </summary>
    public RittaiKidou2 rittaiKidouChash;
    /// <summary>
    /// Latched while the jump button is held so one press gives one jump; cleared on release or
    /// when no touches remain.
    /// </summary>
    public bool btJump;
    public bool btWireL;
    public bool btWireR;
    /// <summary>
    /// CameraRelativeControl on the Player-tagged object; this class writes its speed, jumpSpeed,
    /// gravitySpeed and canJump and reads character.isGrounded from it.
    /// </summary>
    CameraRelativeControl CRCchash;
    /// <summary>
    /// Model whose animations are driven and checked; replaced on transformation and, for a
    /// non-owner online instance, pointed at the Enemy-tagged object.
    /// </summary>
    GameObject chara;
    public bool btAttack;
    /// <summary>
    /// Hitbox objects switched on and off by AEcon and titanAEcon; the foot ones are looked up only
    /// while titanFlg is true.
    /// </summary>
    GameObject AEright;
    GameObject AEleft;
    GameObject AEfootR;
    GameObject AEfootL;
    /// <summary>
    /// While true, the wire and jump buttons are ignored and each jump press only increments
    /// dassyutu.
    /// </summary>
    public bool holdMeflg;
    public int dassyutu;
    public Transform cameraPivot;
    /// <summary>
    /// Double-tap window for the jump button: a press sets it to 0.05, doubleTap lowers it by 0.1
    /// per second and floors it at 0.02, and transformation needs it above 0.03, so a second press
    /// must come within about 0.2 seconds of game time.
    /// </summary>
    float tapTime;
    bool dobleTapFlg;
    bool oneTapFlg;
    /// <summary>
    /// Length of the next loop wait after an attack with lag, computed in attackPatern as clip
    /// length times the lag factor.
    /// </summary>
    float attackLag = 0.01f;
    bool attackLagFlg;
    /// <summary>
    /// Keeps Start's main loop running; checkGameEnd and OnMasterClientSwitched clear it to begin
    /// the ending sequence.
    /// </summary>
    public bool loopFlg = true;
    /// <summary>
    /// Overwritten in Awake by statusFix; halved on each transformation, and the round is lost when
    /// it reaches 0 or below.
    /// </summary>
    public int life = 20;
    public int guss;
    public int blade;
    /// <summary>
    /// Enemy count shown as "Enemy" in the status text; checkGameEnd ends the round once it is 0 or
    /// below. maxEnemyFix sets it per stage, and outEnemy caps spawns by it.
    /// </summary>
    public int titanList = 1;
    GameObject curten;
    TextMesh tmLife;
    public int point;
    /// <summary>
    /// Attack level from PlayerPrefs; it gates combo steps: attack2 needs more than 1, attack3 more
    /// than 2, kick2 more than 3, kick4 more than 6, and kick3 more than 14 (more than 19 for
    /// charaState 4).
    /// </summary>
    public int atlLv = 1;
    GameObject bgm;
    /// <summary>
    /// Wire-left double-press state for playerDash: dashFlg opens a window timed by dashJudgeTime,
    /// and dashSwFlg blocks repeats until the button is released.
    /// </summary>
    bool dashFlg;
    bool dashSwFlg;
    float dashJudgeTime;
    /// <summary>
    /// Camera offset transform raised when transforming and lowered by the same amount when
    /// changing back, so the two moves must stay paired.
    /// </summary>
    Transform cameraOffsetPos;
    public bool titanFlg;

    CharacterController character;
    GameObject tmpChar;
    /// <summary>
    /// Human speed, attack level and jump captured after charaParam in Start so changeHuman can
    /// restore speed and jump after transformation.
    /// </summary>
    int hSpeed;
    int hAtkLv;
    int hJump;
    /// <summary>
    /// Selected character index; 1 keeps the model already in the scene, 2 to 17 pick a prefab in
    /// charaSelect or onlineCharaSelect and a speed/jump pair in charaParam.
    /// </summary>
    public int charaState = 1;
    /// <summary>
    /// Cooldown set to 1 by every attack and transformation and reduced by 0.3 per second in
    /// changeTimeCon; transformation needs it back at 0, about 3.3 seconds after the last such
    /// action.
    /// </summary>
    float changeCon;
    public bool nightFlg;
    public AudioSource se_smoke;
    GameObject menuObj;

    //online
    bool onlineIsMineFlg=true;
    /// <summary>
    /// Byte code of the playing animation, written every frame by animeCheck on the owning online
    /// instance.
    /// </summary>
    public byte animeState;
    /// <summary>
    /// Read only by the non-owner branch of the loop: while true, the movement knob is held at its
    /// rest position instead of following the finger.
    /// </summary>
    public bool isPlayerEnemyATK;


    //追加boo
    public TrailRenderer trailR;
    public TrailRenderer trailL;
    bool trailFlg;
    GoogleMobileAds.Api.InterstitialAd interstitial;
    /// <summary>
    /// Casting to byte numbers these from 0 (IDOL) to 12 (KICK4) in this order, so inserting or
    /// reordering entries changes the codes animeCheck writes.
    /// </summary>
    public enum AnimeStateEnum { IDOL, WORK, ATTACK1, ATTACK2, ATTACK3, DOWN, JUMP, JUMPATTACK, KEIREI, KICK1, KICK2, KICK3, KICK4 };
    public AnimeStateEnum playerAnime;


    //共通
    public virtual void Awake()
    {
        //操作設定
        conModeFix();

        //自キャラ決定
        charaState = PlayerPrefs.GetInt("charaSelect",1);

        //キャラ生成
        if (!isOnline())
        {
            // Offline only; the online character is spawned through Photon in onlineCharaSelect,
            // which Start reaches through onlineSetting.
            charaSelect();
        }

        //ステータス反映
        statusFix();

        //bgm取得
        bgm = GameObject.Find("BGM");

        //現在ステージ取得、時間設定
        int tmpStage = PlayerPrefs.GetInt("currentStage", 1);
        // Sets ambient light, sky, fog and stage music for the stored stage before any stage
        // objects are spawned.
        timeChangeScene(tmpStage);

        // Online, the saved selection is replaced by a random index from 1 to 17 (the upper bound
        // is exclusive) and titanList starts at 0. The tutorial scene fixes titanList at 3. Any
        // other scene builds the stage and enemies from the stored stage number.
        if (isOnline())
        {
            //キャラをランダム決定
            charaState = Random.Range(1, 18);

            // Solid-color clearing for the GUI camera while online; Start switches it to
            // depth-only once the players are ready.
            GameObject.Find("CameraGUI").camera.clearFlags = CameraClearFlags.SolidColor;

            //人間に展開
            titanList = 0;

        }
        else if (Application.loadedLevelName == "tutrial") titanList = 3;
        else
        {
            //ステージ生成
            createStage(tmpStage);

            //予測敵配置数でMaxEnemyを決める
            maxEnemyFix(tmpStage);

            //敵配置
            outEnemy(tmpStage);

            //特殊アイテム出現
            outSPitem(tmpStage);

        }

        //Bgmオフ処理
        if (PlayerPrefs.GetInt("bgmVolume", 1) == 0) bgm.audio.volume = 0;



        //広告設定
        interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN");
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Coroutine holding the whole round: an online handshake, one-time lookups, the input loop,
    /// then the ending sequence and scene change.
    /// </summary>
    public virtual IEnumerator Start()
    {
        //seを鳴らすためにコンポーネントを追加しておく
        gameObject.AddComponent(typeof(AudioSource));

        tmLife = GameObject.Find("GUI_Life").GetComponent("TextMesh") as TextMesh;

        // May be replaced below: the owner keeps the player model, a non-owner online instance
        // takes the Enemy-tagged object instead.
        chara = GameObject.FindGameObjectWithTag("Chara");

        if (Application.loadedLevelName == "online_stage")
        {
            // Online the status text shows "Waiting" while the coroutine polls every 5 seconds for
            // a Photon connection.
            tmLife.text = "Waiting";

            while (!PhotonNetwork.connected) yield return new WaitForSeconds(5f);


            // Only the master client builds the stage and spawns its character here.
            onlineSetting();

            //人数がそろうのを待つ
            while (PhotonNetwork.room.playerCount < 2)
            {
                // Lets an Android player back out to the title scene with the Escape key while
                // waiting for a second player.
                if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
                {
                    Application.LoadLevel("title");

                }
                yield return new WaitForSeconds(0.01f);
            }
            // Waits 3 more seconds after the second player arrives before closing the room.
            yield return new WaitForSeconds(3f);

            // Closes the room so no third player can join a match already in progress.
            PhotonNetwork.room.open = false;

            //オンラインのときは鍵をかけて入れないように（同期ずれ防止）
            onlineIsMineFlg = GetComponent<PhotonView>().isMine;


            // Only the owning instance keeps animeState up to date.
            if (onlineIsMineFlg) StartCoroutine(animeCheck());

            // Back to depth-only clearing once play begins.
            GameObject.Find("CameraGUI").camera.clearFlags = CameraClearFlags.Depth;
        }


        //操作設定
        touchPos = new Vector3(1000, 1000, 1000);
        GUI_CharaCon = GameObject.Find("GUI_Con");
        GUI_CharaConPos = GUI_CharaCon.transform.position;
        GUI_CameraCon = GameObject.Find("GUI_CameraRot");
        GUI_CameraConPos = GUI_CameraCon.transform.position;
        // The lookups below depend on the scene's "Rittai", Player, "Black" and "CameraOffset"
        // objects and on the GUI objects from conModeFix; a missing one makes the later uses fail.
        rittaiKidouChash = (RittaiKidou2)GameObject.Find("Rittai").GetComponent(typeof(RittaiKidou2));
        CRCchash = (CameraRelativeControl)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(CameraRelativeControl));
        curten = GameObject.Find("Black");
        // The curtain starts hidden and is shown again and faded in after the loop ends.
        curten.active = false;
        cameraOffsetPos = GameObject.Find("CameraOffset").transform;
        character = (CharacterController)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(CharacterController));

        wireEriaSwitch();
        // Needs chara set, because it sets wrap modes on chara's clips.
        animeCon();

        // The owner finds its hitboxes and applies the speed/jump table; a non-owner takes the
        // Enemy-tagged object as chara.
        if (onlineIsMineFlg)
        {
            searchAE();
            charaParam();
            if (isOnline()) yield return new WaitForSeconds(2f);

        }
        else chara = GameObject.FindGameObjectWithTag("Enemy");

        // Captured after charaParam so changeHuman gets the per-character values back, not the
        // titan ones.
        hSpeed = (int)CRCchash.speed;
        hAtkLv = atlLv;
        hJump = (int)CRCchash.jumpSpeed;

        // Human gravity; changeTitan raises it, and the end of each loop pass resets it to 5 while
        // the human is grounded.
        CRCchash.gravitySpeed = 5;

        // One pass per wait (normally 0.01 seconds, longer after a lagged attack): read touches,
        // update timers, pick idle or jump animation, check for the end of the round.
        while (loopFlg)
        {

            
            // The owner branch reads every button; the non-owner branch further down only moves
            // the two GUI knobs and shows no status.
            if (onlineIsMineFlg)
            {
                //ステータス表示
                if (isOnline()) tmLife.text = "Life:" + life + " Gas:" + guss + " Enemy:" + titanList;
                else tmLife.text = "Life:" + life + " Gas:" + guss + " Blade:" + blade + " Enemy:" + titanList;

                // With no fingers down, both knobs return to rest and the jump latch clears, so a
                // button is never left held.
                if (Input.touchCount == 0)
                {
                    oneTopFlg = false;
                    GUI_CharaCon.transform.position = GUI_CharaConPos;
                    GUI_CameraCon.transform.position = GUI_CameraConPos;
                    btJump = false;
                }

                // Each touch is tested on its own, so several buttons can be handled in the same
                // pass, such as moving while attacking.
                int count = Input.touchCount;
                for (int i = 0; i < count; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    //ボタン判定

                    if (Input.touchCount >= 1 && !oneTopFlg)
                    {
                        // Uses the live touch unless oneTopFlg is set, in which case the stored
                        // touchPos is used.
                        ray = Camera.main.ScreenPointToRay(touch.position);
                    }
                    else
                    {
                        ray = Camera.main.ScreenPointToRay(touchPos);
                    }


                    // Bit 8 set (1 << 8), so only colliders on layer 8 are hit, up to 100 units
                    // away; the buttons are then told apart by object name.
                    int layerMask = 256;
                    if (Physics.Raycast(ray, out hit, 100, layerMask))
                    {

                        if (hit.transform.gameObject.name == "GUI_Con")
                        {
                            GUI_CharaCon.GetComponent<PosReset>().touch = true;
                            // The knob follows the finger but stays within 2 units of its rest
                            // position on each axis.
                            slideOffset(GUI_CharaConPos, 2);


                            // Walking does not cut off an attack animation in progress.
                            if (!isAttack()) chara.animation.CrossFade("work");
                        }

                        if (hit.transform.gameObject.name == "GUI_CameraRot")
                        {
                            GUI_CameraCon.GetComponent<PosReset>().touch = true;

                            // Clears roll on the camera pivot while the rotation knob is dragged.
                            Vector3 tempRotVec = cameraPivot.localEulerAngles;
                            tempRotVec.z = 0;
                            cameraPivot.localEulerAngles = tempRotVec;

                            slideOffset(GUI_CameraConPos, 2);
                        }

                        if (hit.transform.gameObject.name == "GUI_WireL" && !btWireL && !holdMeflg)
                        {
                            if (!titanFlg)
                            {
                                rittaiKidouChash.wireLbReturn = true;
                                btWireL = true;
                            }
                            else
                            {
                                //ジャンプ中は攻撃しない
                                if (!isJumping())
                                {
                                    // Per-character kick3: charaState 4 unlocks it above level 19
                                    // with only the left hand box; from level 15 characters 5, 7
                                    // and 9 use their own hitbox sets and lag, and the rest use
                                    // the right foot.
                                    if (charaState == 4 && atlLv > 19)
                                    {
                                        attackPatern(true, "kick3", false, true, false, false, 0.6f);
                                    }
                                    else if (atlLv > 14)
                                    {
                                        if (charaState == 5) attackPatern(true, "kick3", true, true, true, true, 0.8f);
                                        else if (charaState == 7) attackPatern(true, "kick3", false, false, false, true, 0.5f);
                                        else if (charaState == 9) attackPatern(true, "kick3", false, false, false, true, 0.5f);
                                        else attackPatern(true, "kick3", false, false, true, false, 0.3f);
                                    }
                                }

                            }

                            // Every accepted left-wire press feeds the double-press dash check.
                            playerDash();
                        }

                        if (hit.transform.gameObject.name == "GUI_WireR" && !btWireR && !holdMeflg)
                        {
                            if (!titanFlg)
                            {
                                rittaiKidouChash.wireRbReturn = true;
                                btWireR = true;
                            }
                            else
                            {
                                if (chara.animation.IsPlaying("kick2") && atlLv > 6) {
                                    if (!isJumping()) attackPatern(true, "kick4", false, false, true, false, 0.7f);
                                }
                                else if (chara.animation.IsPlaying("kick1") && atlLv > 3)
                                {
                                    //ジャンプ中は攻撃しない
                                    if (!isJumping())
                                    {
                                        // charaState 9 lands kick2 with the right foot, every
                                        // other character with the left.
                                        if (charaState == 9) attackPatern(true, "kick2", false, false, true, false, 0.5f);
                                        else attackPatern(true, "kick2", false, false, false, true, 0.5f);
                                    }
                                }
                                else
                                {
                                    //ジャンプ中は攻撃しない
                                    if (!isJumping()) attackPatern(true, "kick1", false, false, true, false, 0.3f);
                                }

                            }

                        }



                        // oneTapFlg blocks repeat handling of a held press until release or until
                        // the double-tap window closes.
                        if (hit.transform.gameObject.name == "GUI_Jump" && !btJump && !oneTapFlg)
                        {
                            if (!holdMeflg)
                            {
                                // Allows one jump; the flag is cleared again after the next wait
                                // at the bottom of the loop.
                                CRCchash.canJump = true;
                                if (!chara.animation.IsPlaying("jumpAttack"))
                                {
                                    // This character plays the jump clip at once with no blend;
                                    // all others cross-fade.
                                    if (charaState == 6) chara.animation.Play("jump");//アニメブレンドを見ないで再生するメソッド。
                                    else chara.animation.CrossFade("jump");
                                }


                                btJump = true;
                                // A second press within the window transforms, but only offline,
                                // for a character that can transform, with the cooldown at 0 and
                                // the left wire's rigidbody kinematic. Example: first press sets
                                // tapTime 0.05, it decays to 0.04 after 0.1 seconds, and a press
                                // then passes the above-0.03 test.
                                if (dobleTapFlg && tapTime > 0.03f && !isOnline() && isTitanPossible() && !(changeCon > 0) && rittaiKidouChash.wireLa.rigidbody.isKinematic)
                                {

                                    // Turning into a titan also pulls in both wires; a second
                                    // double-tap while a titan changes back.
                                    if (!titanFlg)
                                    {
                                        changeTitan();
                                        rittaiKidouChash.wireLbReturn = true;
                                        rittaiKidouChash.wireRbReturn = true;

                                    }

                                    else changeHuman();


                                }
                                // Starts the double-tap window that doubleTap then counts down.
                                oneTapFlg = true;
                                dobleTapFlg = true;
                                tapTime = 0.05f;

                            }
                            else dassyutu++;


                        }

                        // Human presses also schedule a brief sword trail. The chosen move depends
                        // on what is playing: a jump gives jumpAttack, attack2 leads to attack3,
                        // attack leads to attack2, and anything else starts with attack. Level
                        // gates apply to the later steps.
                        if (hit.transform.gameObject.name == "GUI_Attack" && !btAttack)
                        {
                            if (!titanFlg) trailFlg = true;

                            if (chara.animation.IsPlaying("jump") || chara.animation.IsPlaying("jumpAttack"))
                            {
                                // Only these titan models do the jump attack through titanAEcon
                                // with the right foot; others use AEcon with both hands and no
                                // lag.
                                if (chara.name == "titan_eren" || chara.name == "titan_eren(Clone)" || chara.name == "titan_woman_player(Clone)") attackPatern(true, "jumpAttack", false, false, true, false, 0);
                                else attackPatern(false, "jumpAttack", true, true, false, false, 0);
                            }
                            else if (chara.animation.IsPlaying("attack2") && atlLv > 2)
                            {
                                if (chara.name == "titan_eren" || chara.name == "titan_eren(Clone)") attackPatern(true, "attack3", false, true, false, false, 0.6f);
                                else attackPatern(false, "attack3", true, true, false, false, 0.6f);


                            }
                            else if (chara.animation.IsPlaying("attack") && atlLv > 1)
                            {
                                if (chara.name == "titan_eren" || chara.name == "titan_eren(Clone)") attackPatern(true, "attack2", true, false, false, false, 0.4f);
                                else attackPatern(false, "attack2", false, true, false, false, 0.4f);

                            }
                            else
                            {
                                // This titan model opens with its third attack directly.
                                if (chara.name == "titan_super_player(Clone)") attackPatern(true, "attack3", true, false, false, false, 0.6f);
                                else if (chara.name == "titan_eren" || chara.name == "titan_eren(Clone)") attackPatern(true, "attack", false, true, false, false, 0.3f);
                                else attackPatern(false, "attack", true, false, false, false, 0.3f);

                            }
                            // Latched until release so holding the button does not repeat the
                            // attack.
                            btAttack = true;

                        }
                        // Buttons of the menu spawned by Update: yes leaves the round (the title
                        // scene for the tutorial or online, otherwise the level select), no
                        // removes the menu.
                        if (hit.transform.gameObject.name == "Bt_yes")
                        {
                            Resources.UnloadUnusedAssets();
                            if (Application.loadedLevelName == "tutrial" || isOnline()) Application.LoadLevel("title");
                            else Application.LoadLevel("selectLv");

                        }
                        else if (hit.transform.gameObject.name == "Bt_no") Destroy(menuObj);


                        // Release or cancel of a touch still over a button clears that button's
                        // latch; letting go of the movement knob returns to idle unless a jump is
                        // playing.
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            if (hit.transform.gameObject.name == "GUI_Con")
                            {
                                GUI_CharaCon.GetComponent<PosReset>().touch = false;
                                if (!chara.animation.IsPlaying("jump")) chara.animation.CrossFade("idol");
                            }
                            else if (hit.transform.gameObject.name == "GUI_CameraRot") GUI_CameraCon.GetComponent<PosReset>().touch = false;
                            else if (hit.transform.gameObject.name == "GUI_Jump")
                            {
                                btJump = false;
                                oneTapFlg = false;
                            }
                            else if (hit.transform.gameObject.name == "GUI_WireL")
                            {
                                btWireL = false;
                                // Releasing wire-left rearms playerDash for the next press.
                                dashSwFlg = false;
                            }
                            else if (hit.transform.gameObject.name == "GUI_WireR") btWireR = false;
                            else if (hit.transform.gameObject.name == "GUI_Attack") btAttack = false;

                        }

                    }
                }
                // Both windows are advanced once per loop pass using the current frame's
                // deltaTime.
                doubleTap();
                doubleTapDash();
                // Consumes the attack-press flag so only one trail coroutine starts per press.
                if (trailFlg)
                {
                    trailFlg = false;
                    StartCoroutine(trailEnable(true, 0.1f, 0.3f));
                }

                // Airborne and not attacking shows the jump clip; grounded shows idle unless
                // walking, and a finished or ongoing jumpAttack also gives way to idle on landing.
                if (!CRCchash.character.isGrounded)
                {
                    if (!isAttack()) {
                        if (charaState == 6) chara.animation.Play("jump");//アニメブレンドを見ないで再生するメソッド。
                        else chara.animation.CrossFade("jump");
                    }
                }
                else if (!chara.animation.IsPlaying("work"))
                {
                    if (!isAttack() || chara.animation.IsPlaying("jumpAttack")) chara.animation.CrossFade("idol");

                }
                // A new end check starts every pass; it only acts once life or titanList reaches
                // 0.
                StartCoroutine(checkGameEnd());
                changeTimeCon();

                // After a lagged attack the next input is delayed by the clip fraction set in
                // attackPatern; otherwise the usual 0.01-second wait is used.
                if (attackLagFlg)
                {
                    attackLagFlg = false;
                    yield return new WaitForSeconds(attackLag);
                }
                else yield return new WaitForSeconds(0.01f);

                // canJump lasts a single pass, so each press gives at most one jump.
                CRCchash.canJump = false;
                // Restores human gravity on landing, since changeHuman does not reset
                // gravitySpeed.
                if (!titanFlg && character.isGrounded) CRCchash.gravitySpeed = 5;
            }
            else
            {
                // The non-owner mirrors only the knobs and clears the status text; it handles no
                // game buttons.
                tmLife.text = string.Empty;
                if (Input.touchCount == 0)
                {
                    oneTopFlg = false;
                    GUI_CharaCon.transform.position = GUI_CharaConPos;
                    GUI_CameraCon.transform.position = GUI_CameraConPos;
                }
                int count = Input.touchCount;
                for (int i = 0; i < count; i++)
                {
                    Touch touch = Input.GetTouch(i);

                    if (Input.touchCount >= 1 && !oneTopFlg)
                    {
                        ray = Camera.main.ScreenPointToRay(touch.position);
                    }
                    else
                    {
                        ray = Camera.main.ScreenPointToRay(touchPos);
                    }

                    int layerMask = 256;
                    if (Physics.Raycast(ray, out hit, 100, layerMask))
                    {
                        if (hit.transform.gameObject.name == "GUI_Con")
                        {
                            GUI_CharaCon.GetComponent<PosReset>().touch = true;
                            // With isPlayerEnemyATK set, the movement knob is pinned at rest
                            // instead of following the finger.
                            if (!isPlayerEnemyATK) slideOffset(GUI_CharaConPos, 2);
                            else GUI_CharaCon.transform.position = GUI_CharaConPos;
                        }

                        if (hit.transform.gameObject.name == "GUI_CameraRot")
                        {
                            GUI_CameraCon.GetComponent<PosReset>().touch = true;
                            Vector3 tempRotVec = cameraPivot.localEulerAngles;
                            tempRotVec.z = 0;
                            cameraPivot.localEulerAngles = tempRotVec;
                            slideOffset(GUI_CameraConPos, 2);
                        }

                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            if (hit.transform.gameObject.name == "GUI_Con") GUI_CharaCon.GetComponent<PosReset>().touch = false;
                            else if (hit.transform.gameObject.name == "GUI_CameraRot") GUI_CameraCon.GetComponent<PosReset>().touch = false;
                        }

                    }
                }

                // Fixed pacing for the non-owner; it never uses attack lag.
                yield return new WaitForSeconds(0.01f);
            }
        }

        //タイトル表示
        if (onlineIsMineFlg)
        {
            // Refreshes the final offline status once, since the loop has stopped updating it.
            if (!isOnline()) tmLife.text = "Life:" + life + " Gas:" + guss + " Blade:" + blade + " Enemy:" + titanList;

            yield return new WaitForSeconds(2f);

            // Life decides the result: 0 or below plays the down clip with the lose music,
            // anything else plays keirei with the win music, and online also writes the result
            // text.
            if (life <= 0)
            {
                changeBgm();
                chara.animation.CrossFade("down");

                if (isOnline()) tmLife.text = "You lose";

            }
            else
            {
                changeBgm();
                chara.animation.CrossFade("keirei");

                if (isOnline()) tmLife.text = "You win";

            }

            yield return new WaitForSeconds(1.5f);
            curten.active = true;
            // Fades the curtain in by 0.6 alpha per second of deltaTime, checking every 0.03
            // seconds, so about 1.7 seconds from fully transparent; it needs a material whose
            // alpha starts below 1.
            while (curten.renderer.material.color.a < 1)
            {
                Color curtenColor = curten.renderer.material.color;
                curtenColor.a = curtenColor.a + 0.6f * Time.deltaTime;
                curten.renderer.material.color = curtenColor;
                yield return new WaitForSeconds(0.03f);
            }
            // Ad first, then unused assets are freed and the next scene is chosen.
            showInterAd();
            Resources.UnloadUnusedAssets();
            sceneChange();
        }
        else
        {
            // On the non-owner instance the result is read from the Chara-tagged model four
            // seconds later: if down is no longer playing the text says "You lose", otherwise "You
            // win". With no such model only the fade and scene change run.
            chara = GameObject.FindGameObjectWithTag("Chara");
            if (chara != null)
            {
                chara.animation["keirei"].wrapMode = WrapMode.Once;
                chara.animation["down"].wrapMode = WrapMode.Once;

                yield return new WaitForSeconds(4f);

                if (!chara.animation.IsPlaying("down")) tmLife.text = "You lose";
                else tmLife.text = "You win";

            }
            curten.active = true;
            while (curten.renderer.material.color.a < 1)
            {
                Color curtenColor = curten.renderer.material.color;
                curtenColor.a = curtenColor.a + 0.6f * Time.deltaTime;
                curten.renderer.material.color = curtenColor;
                yield return new WaitForSeconds(0.03f);
            }

            showInterAd();

            sceneChange();
        }

    }

    /// <summary>
    /// Android back key opens the pause menu once, only with no fingers down and only for the
    /// owning instance; the menu's yes and no buttons are handled in the touch loop.
    /// </summary>
    public virtual void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && Input.touchCount == 0 && menuObj == null && onlineIsMineFlg) menuObj = Instantiate(Resources.Load("MenuObj", typeof(GameObject))) as GameObject;
    }

    //スライド制限
    public virtual void slideOffset(Vector3 m_offset, int m_max)
    {
        // Moves the touched knob to the hit point in x and y, keeping its z, then clamps it to a
        // square of half-size m_max around m_offset. Example: rest (5, -3) and m_max 2 keep x in 3
        // to 7 and y in -5 to -1.
        hit.transform.position = new Vector3(hit.point.x, hit.point.y, hit.transform.position.z);
        oneTopFlg = false;
        if (hit.transform.position.y <= m_offset.y - m_max) hit.transform.position = new Vector3(hit.transform.position.x, m_offset.y - m_max, hit.transform.position.z);
        if (hit.transform.position.y >= m_offset.y + m_max) hit.transform.position = new Vector3(hit.transform.position.x, m_offset.y + m_max, hit.transform.position.z);

        if (hit.transform.position.x <= m_offset.x - m_max) hit.transform.position = new Vector3(m_offset.x - m_max, hit.transform.position.y, hit.transform.position.z);
        if (hit.transform.position.x >= m_offset.x + m_max) hit.transform.position = new Vector3(m_offset.x + m_max, hit.transform.position.y, hit.transform.position.z);
    }

    /// <summary>
    /// True while any sword attack clip plays, or any kick clip while in titan mode; used to keep
    /// walk and jump clips from replacing an attack.
    /// </summary>
    public virtual bool isAttack()
    {
        if (chara.animation.IsPlaying("attack") || chara.animation.IsPlaying("attack2") || chara.animation.IsPlaying("attack3") || chara.animation.IsPlaying("jumpAttack") || (titanFlg && (chara.animation.IsPlaying("kick1") || chara.animation.IsPlaying("kick2") || chara.animation.IsPlaying("kick3") || chara.animation.IsPlaying("kick4")))) return true;
        else return false;
    }

    /// <summary>
    /// Hand hitboxes are found and switched off for every character, foot hitboxes only in titan
    /// mode; the objects must be active when found, since GameObject.Find skips inactive ones.
    /// </summary>
    public virtual void searchAE()
    {
        AEright = GameObject.Find("AttackEriaR");
        AEleft = GameObject.Find("AttackEriaL");
        AEright.active = false;
        AEleft.active = false;

        if (titanFlg)
        {
            AEfootR = GameObject.Find("AttackEriaRf");
            AEfootR.active = false;

            AEfootL = GameObject.Find("AttackEriaLf");
            AEfootL.active = false;
        }
    }


    /// <summary>
    /// Hand hitbox timeline for a sword move: cross-fade, wait a quarter of the clip, switch on the
    /// chosen hands, wait half the clip, then switch both off. Example: a 1.2-second clip has boxes
    /// on from 0.3 to 0.9 seconds.
    /// </summary>
    public virtual IEnumerator AEcon(string m_name, bool m_R, bool m_L)
    {
        chara.animation.CrossFade(m_name);
        changeCon = 1;
        yield return new WaitForSeconds(chara.animation[m_name].length / 4);
        if (m_R) AEright.active = true;
        if (m_L) AEleft.active = true;

        yield return new WaitForSeconds(chara.animation[m_name].length / 2);
        AEright.active = false;
        AEleft.active = false;
    }



    //ダブルタップ判定
    public virtual void doubleTap()
    {
        if (dobleTapFlg) tapTime = tapTime - 0.1f * Time.deltaTime;
        if (tapTime <= 0.02)
        {
            tapTime = 0.02f;
            dobleTapFlg = false;
            oneTapFlg = false;
        }
    }
    /// <summary>
    /// Same countdown for the dash window, ending at 0.
    /// </summary>
    public virtual void doubleTapDash()
    {
        if (dashFlg) dashJudgeTime = dashJudgeTime - 0.1f * Time.deltaTime;
        if (dashJudgeTime <= 0)
        {
            dashJudgeTime = 0;
            dashFlg = false;
        }
    }

    //各アニメ設定
    public virtual void animeCon()
    {
        // Once mode lets IsPlaying turn false when a clip ends, which isAttack, the combo checks
        // and the idle fallback depend on; down also plays at 0.7 speed.
        chara.animation["attack"].wrapMode = WrapMode.Once;
        chara.animation["attack2"].wrapMode = WrapMode.Once;
        chara.animation["attack3"].wrapMode = WrapMode.Once;
        chara.animation["jumpAttack"].wrapMode = WrapMode.Once;
        chara.animation["keirei"].wrapMode = WrapMode.Once;
        chara.animation["down"].wrapMode = WrapMode.Once;
        chara.animation["down"].speed = 0.7f;
        if (titanFlg)
        {
            chara.animation["kick1"].wrapMode = WrapMode.Once;
            chara.animation["kick2"].wrapMode = WrapMode.Once;
            chara.animation["kick3"].wrapMode = WrapMode.Once;
            chara.animation["kick4"].wrapMode = WrapMode.Once;
        }


    }


    /// <summary>
    /// Runs as a coroutine so it can wait 0.1 seconds after cross-fading to idle before
    /// deactivating the whole "Rittai" object and its children.
    /// </summary>
    public virtual IEnumerator checkGameEnd()
    {
        if (life <= 0 || titanList <= 0)
        {

            // Stops the main loop after its current pass and releases both knobs.
            loopFlg = false;
            GUI_CameraCon.GetComponent<PosReset>().touch = false;
            GUI_CharaCon.GetComponent<PosReset>().touch = false;
            chara.animation.CrossFade("idol", 1);
            yield return new WaitForSeconds(0.1f);
            GameObject.Find("Rittai").SetActiveRecursively(false);
        }
    }


    public virtual void showInterAd()
    {
        // Random.Range with ints excludes the maximum, so the value is 0, 1 or 2 and the ad branch
        // runs one time in three. Without a loaded ad, Aid.showDialog is called instead.
        byte tmpInst = (byte)Random.Range(0, 3);

        if (tmpInst == 0)
        {
            if (interstitial.IsLoaded()) interstitial.Show();
            else Aid.showDialog();

        }


    }

    //シーン移行処理
    public virtual void sceneChange()
    {
        if (isOnline()) Application.LoadLevel("title");
        else
        {
            if (Application.loadedLevelName == "tutrial")
            {
                PlayerPrefs.SetInt("point", point + PlayerPrefs.GetInt("point", 0));
                Application.LoadLevel("title");
            }
            else if (life <= 0)
            {
                
                pointChange();
                PlayerPrefs.Save();
            }
            else
            {
                int tmpStage = PlayerPrefs.GetInt("currentStage");
                // The special 999 stage records as stage 0 of clear progress.
                if (tmpStage == 999) tmpStage = 0;
                int tmpClear = PlayerPrefs.GetInt("clearStage", 0);
                // clearStage is only raised, never lowered, by replaying an earlier stage.
                if (tmpClear <= tmpStage) PlayerPrefs.SetInt("clearStage", tmpStage);

                //マイキャラのイベント表示
                charaEvent(tmpStage);

                PlayerPrefs.SetInt("point", point + PlayerPrefs.GetInt("point", 0));
                PlayerPrefs.Save();
            }

            //次ロードするシーン
            changeAppLoad();
        }
    }

    /// <summary>
    /// Each stat starts at 100 and gains 10 per level above 1; for example lvLife 5 gives 100 + 4 *
    /// 10 = 140. Attack level is stored as it is.
    /// </summary>
    public virtual void statusFix()
    {
        life = 100 + (PlayerPrefs.GetInt("lvLife", 1) - 1) * 10;
        atlLv = PlayerPrefs.GetInt("lvAtk", 1);
        blade = 100 + (PlayerPrefs.GetInt("lvBlade", 1) - 1) * 10;
        guss = 100 + (PlayerPrefs.GetInt("lvGas", 1) - 1) * 10;


    }

    public virtual void changeBgm()
    {
        // Destroys whichever BGM object bgm refers to, including one made by stageBgmChange,
        // before spawning the result music.
        Destroy(bgm);

        if (life <= 0) Instantiate(Resources.Load("BGM_lose", typeof(GameObject)));
        else Instantiate(Resources.Load("BGM_win", typeof(GameObject)));
    }

    //操作就緒関連
    public virtual void playerDash()
    {

        //camera初期化
        if (dashFlg && !dashSwFlg)
        {
            cameraPivot.rotation = Quaternion.identity;
            dashFlg = false;
            dashSwFlg = true;
        }
        else if (!dashFlg && !dashSwFlg)
        {
            dashFlg = true;
            dashSwFlg = true;
            dashJudgeTime = 0.03f;
        }
    }

    /// <summary>
    /// Swaps the human model for a titan prefab, reshapes the CharacterController and movement
    /// numbers to match, and halves life.
    /// </summary>
    public virtual void changeTitan()
    {
        // The human model is kept inactive in tmpChar rather than destroyed, so changeHuman can
        // turn it back on.
        tmpChar = GameObject.FindGameObjectWithTag("Chara");
        tmpChar.SetActiveRecursively(false);

        //モード変更時刻設定
        changeCon = 1;

        //最初から変更時play
        playSe(se_smoke);

        GameObject tempChara = null;

        // Characters 7, 5, 4 and 9 each load their own titan prefab; every other character that
        // passes isTitanPossible gets the default one.
        if (charaState == 7) tempChara = Instantiate(Resources.Load("chara/titan_woman_player", typeof(GameObject))) as GameObject;
        else if (charaState == 5) tempChara = Instantiate(Resources.Load("chara/titan_armor_player", typeof(GameObject))) as GameObject;
        else if (charaState == 4) tempChara = Instantiate(Resources.Load("chara/titan_super_player", typeof(GameObject))) as GameObject;
        else if (charaState == 9) tempChara = Instantiate(Resources.Load("chara/titan_yumiru", typeof(GameObject))) as GameObject;
        else tempChara = Instantiate(Resources.Load("titan_eren", typeof(GameObject))) as GameObject;



        GameObject tempHook = GameObject.FindGameObjectWithTag("Player");
        // The titan is parented to the Player object at its local origin.
        tempChara.transform.parent = tempHook.transform;
        tempChara.transform.localPosition = Vector3.zero;

        Quaternion charaRot = tempChara.transform.localRotation;
        charaRot.y = 0;
        tempChara.transform.localRotation = charaRot;

        float tempFy = 0;
        // The Player object is first set to height 0, so the lifts below give fixed heights: 120
        // for charaState 4, 40 for the others.
        tempHook.transform.position = new Vector3(tempHook.transform.position.x, tempFy, tempHook.transform.position.z);

        cameraPivot.rotation = Quaternion.identity;

        // Looks chara up again by tag; this relies on the new prefab carrying the Chara tag and
        // the old model being inactive.
        chara = GameObject.FindGameObjectWithTag("Chara");

        if (charaState == 4)
        {
            // Per-size titan setup: the model height, the camera lift (110, 23 or 40), speed,
            // jump, gravity and controller capsule all change together. changeHuman undoes the
            // same camera lift amounts.
            tempFy = 65;
            tempChara.transform.position = new Vector3(tempChara.transform.position.x, tempFy, tempChara.transform.position.z);

            tempFy = cameraOffsetPos.position.y + 110;
            cameraOffsetPos.position = new Vector3(cameraOffsetPos.position.x, tempFy, cameraOffsetPos.position.z);

            CRCchash.speed = 15;
            CRCchash.jumpSpeed = 200;
            CRCchash.gravitySpeed = 45;

            character.radius = 8;
            character.height = 110;

            tempFy = 55;
            character.center = new Vector3(character.center.x, tempFy, character.center.z);

            tempFy = tempHook.transform.position.y + 120;
            tempHook.transform.position = new Vector3(tempHook.transform.position.x, tempFy, tempHook.transform.position.z);
        }
        else if (charaState == 9)
        {
            tempFy = -4;
            tempChara.transform.position = new Vector3(tempChara.transform.position.x, tempFy, tempChara.transform.position.z);

            tempFy = cameraOffsetPos.position.y + 23;
            cameraOffsetPos.position = new Vector3(cameraOffsetPos.position.x, tempFy, cameraOffsetPos.position.z);

            CRCchash.speed = 40;
            CRCchash.jumpSpeed = 250;
            CRCchash.gravitySpeed = 60;

            character.radius = 3;
            character.height = 25;

            tempFy = 12;
            character.center = new Vector3(character.center.x, tempFy, character.center.z);

            tempFy = tempHook.transform.position.y + 40;
            tempHook.transform.position = new Vector3(tempHook.transform.position.x, tempFy, tempHook.transform.position.z);
        }
        else
        {

            if (charaState == 7)
            {
                tempFy = 0;
                tempChara.transform.position = new Vector3(tempChara.transform.position.x, tempFy, tempChara.transform.position.z);

                CRCchash.speed = 35;
            }
            else
            {
                tempFy = 21;
                tempChara.transform.position = new Vector3(tempChara.transform.position.x, tempFy, tempChara.transform.position.z);

                CRCchash.speed = 25;
            }



            tempFy = cameraOffsetPos.position.y + 40;
            cameraOffsetPos.position = new Vector3(cameraOffsetPos.position.x, tempFy, cameraOffsetPos.position.z);

            CRCchash.jumpSpeed = 250;
            CRCchash.gravitySpeed = 50;

            character.radius = 2;
            character.height = 42;

            tempFy = 20;
            character.center = new Vector3(character.center.x, tempFy, character.center.z);

            tempFy = tempHook.transform.position.y + 40;
            tempHook.transform.position = new Vector3(tempHook.transform.position.x, tempFy, tempHook.transform.position.z);

        }
        titanFlg = true;

        Instantiate(Resources.Load("ChangeSmoke", typeof(GameObject)), tempChara.transform.position, Quaternion.identity);
        searchAE();
        animeCon();
        // Integer halving, for example 140 becomes 70 and 75 becomes 37.
        life = life / 2;
    }


    /// <summary>
    /// Reverses changeTitan: destroys the titan model, reactivates the stored human, rebuilds its
    /// hitboxes and clip settings, and restores speed, jump, capsule and camera height.
    /// </summary>
    public virtual void changeHuman()
    {
        titanFlg = false;
        changeCon = 1;
        Destroy(GameObject.FindGameObjectWithTag("Chara"));
        tmpChar.SetActiveRecursively(true);

        // Smoke spawns at the titan's position, read before chara is reassigned to the human.
        Instantiate(Resources.Load("ChangeSmoke", typeof(GameObject)), chara.transform.position, Quaternion.identity);

        chara = tmpChar;
        searchAE();
        animeCon();
        // Speed and jump come from the values saved in Start; gravity is left to the loop's
        // grounded reset.
        CRCchash.speed = hSpeed;
        CRCchash.jumpSpeed = hJump;

        character.radius = 0;
        character.height = 3;
        character.center = new Vector3(character.center.x, -0.06f, character.center.z);

        cameraPivot.rotation = Quaternion.identity;

        // Lowers the camera by the same amount changeTitan added for this character.
        if (charaState == 4)
        {
            float tempFy = cameraOffsetPos.position.y - 110;
            cameraOffsetPos.position = new Vector3(cameraOffsetPos.position.x, tempFy, cameraOffsetPos.position.z);
        }
        else if (charaState == 9)
        {
            float tempFy = cameraOffsetPos.position.y - 23;
            cameraOffsetPos.position = new Vector3(cameraOffsetPos.position.x, tempFy, cameraOffsetPos.position.z);
        }
        else
        {
            float tempFy = cameraOffsetPos.position.y - 40;
            cameraOffsetPos.position = new Vector3(cameraOffsetPos.position.x, tempFy, cameraOffsetPos.position.z);

        }

    }


    /// <summary>
    /// Like AEcon but also drives the foot boxes, so it must only run while titanFlg is true and
    /// searchAE has found them.
    /// </summary>
    public virtual IEnumerator titanAEcon(string m_name, bool m_R, bool m_L, bool m_fR, bool m_fL)
    {
        chara.animation.CrossFade(m_name);
        changeCon = 1;
        yield return new WaitForSeconds(chara.animation[m_name].length / 4);
        if (m_R) AEright.active = true;
        if (m_L) AEleft.active = true;
        if (m_fR) AEfootR.active = true;
        if (m_fL) AEfootL.active = true;

        yield return new WaitForSeconds(chara.animation[m_name].length / 2);
        AEright.active = false;
        AEleft.active = false;
        AEfootR.active = false;
        AEfootL.active = false;
    }

    /// <summary>
    /// Routes a move to the titan or human hitbox coroutine. A non-zero m_lag queues idle after the
    /// move and stretches the next loop wait to that fraction of the clip; for example a 1.0-second
    /// clip with 0.6 pauses input for 0.6 seconds. A zero lag adds neither.
    /// </summary>
    public virtual void attackPatern(bool m_titan, string m_anime, bool m_handR, bool m_handL, bool m_footR, bool m_footL, float m_lag)
    {
        if (m_titan) StartCoroutine(titanAEcon(m_anime, m_handR, m_handL, m_footR, m_footL));
        else StartCoroutine(AEcon(m_anime, m_handR, m_handL));
        if (m_lag != 0)
        {
            chara.animation.CrossFadeQueued("idol");
            attackLag = chara.animation[m_anime].length * m_lag;
            attackLagFlg = true;
        }
    }


    /// <summary>
    /// charaState 1 keeps the model already in the scene; any higher value hides it and spawns the
    /// matching prefab under the Player object, facing forward.
    /// </summary>
    public virtual void charaSelect()
    {
        if (charaState > 1)
        {
            GameObject.FindGameObjectWithTag("Chara").SetActiveRecursively(false);

            GameObject temp = null;
            if (charaState == 2) temp = Instantiate(Resources.Load("chara/Mikasa", typeof(GameObject))) as GameObject;
            else if (charaState == 3) temp = Instantiate(Resources.Load("chara/Almin", typeof(GameObject))) as GameObject;
            else if (charaState == 4) temp = Instantiate(Resources.Load("chara/Veltlt", typeof(GameObject))) as GameObject;
            else if (charaState == 5) temp = Instantiate(Resources.Load("chara/Liner", typeof(GameObject))) as GameObject;
            else if (charaState == 6) temp = Instantiate(Resources.Load("chara/Rivai", typeof(GameObject))) as GameObject;
            else if (charaState == 7) temp = Instantiate(Resources.Load("chara/Ani", typeof(GameObject))) as GameObject;
            else if (charaState == 8) temp = Instantiate(Resources.Load("chara/Kurisuta", typeof(GameObject))) as GameObject;
            else if (charaState == 9) temp = Instantiate(Resources.Load("chara/Yumiru", typeof(GameObject))) as GameObject;
            else if (charaState == 10) temp = Instantiate(Resources.Load("chara/Hanji", typeof(GameObject))) as GameObject;
            else if (charaState == 11) temp = Instantiate(Resources.Load("chara/Almin_lv2", typeof(GameObject))) as GameObject;
            else if (charaState == 12) temp = Instantiate(Resources.Load("chara/Eren_lv2", typeof(GameObject))) as GameObject;
            else if (charaState == 13) temp = Instantiate(Resources.Load("chara/Mikasa_lv2", typeof(GameObject))) as GameObject;
            else if (charaState == 14) temp = Instantiate(Resources.Load("chara/Rivai_lv2", typeof(GameObject))) as GameObject;
            else if (charaState == 15) temp = Instantiate(Resources.Load("chara/Sd_almin", typeof(GameObject))) as GameObject;
            else if (charaState == 16) temp = Instantiate(Resources.Load("chara/Sd_eren", typeof(GameObject))) as GameObject;
            else if (charaState == 17) temp = Instantiate(Resources.Load("chara/Sd_mikasa", typeof(GameObject))) as GameObject;

            GameObject tempHook = GameObject.FindGameObjectWithTag("Player");
            temp.transform.parent = tempHook.transform;
            temp.transform.localPosition = Vector3.zero;

            //向き
            Vector3 charaRot = temp.transform.localEulerAngles;
            charaRot.y = 0;
            temp.transform.localEulerAngles = charaRot;

            // These two characters sit 0.25 higher on the Player object.
            if (charaState == 4 || charaState == 5)
            {
                temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, 0.25f, temp.transform.localPosition.z);
            }
        }

    }


    /// <summary>
    /// Per-character speed and jump table; an index outside 1 to 17 leaves the controller's values
    /// as they were.
    /// </summary>
    public virtual void charaParam()
    {
        if (charaState == 1) spd_jmpFix(7, 33);
        else if (charaState == 2) spd_jmpFix(10, 36);
        else if (charaState == 3) spd_jmpFix(6, 30);
        else if (charaState == 4) spd_jmpFix(9, 38);
        else if (charaState == 5) spd_jmpFix(8, 35);
        else if (charaState == 6) spd_jmpFix(15, 36);
        else if (charaState == 7) spd_jmpFix(9, 35);
        else if (charaState == 8) spd_jmpFix(6, 30);
        else if (charaState == 9) spd_jmpFix(7, 33);
        else if (charaState == 10) spd_jmpFix(14, 35);
        else if (charaState == 11) spd_jmpFix(8, 35);
        else if (charaState == 12) spd_jmpFix(9, 36);
        else if (charaState == 13) spd_jmpFix(12, 36);
        else if (charaState == 14) spd_jmpFix(17, 39);
        else if (charaState == 15 || charaState == 16 || charaState == 17) spd_jmpFix(10, 40);
    }

    public virtual void spd_jmpFix(int m_spd, int m_jump)
    {
        CRCchash.speed = m_spd;
        CRCchash.jumpSpeed = m_jump;
    }

    /// <summary>
    /// Lowers the cooldown by 0.3 per second and clamps it at 0, so 1 reaches 0 after about 3.3
    /// seconds.
    /// </summary>
    public virtual void changeTimeCon()
    {
        if (changeCon > 0)
        {
            changeCon = changeCon - 0.3f * Time.deltaTime;
            if (changeCon < 0) changeCon = 0;
        }
    }

    /// <summary>
    /// Used to block ground attacks and kicks while a jump or jump attack clip is playing.
    /// </summary>
    public virtual bool isJumping()
    {
        if (chara.animation.IsPlaying("jumpAttack") || chara.animation.IsPlaying("jump")) return true;
        else return false;
    }

    /// <summary>
    /// Online the stage number must be 1 to 12 and the stage is spawned through Photon, with a wall
    /// object for stages up to 6 and a ground object for the rest. Offline, stage numbers fall into
    /// ranges, for example 45 loads Stage7th, and 999 loads its own stage.
    /// </summary>
    public virtual void createStage(int m_lv)
    {
        if (isOnline())
        {
            if (m_lv == 12) PhotonNetwork.Instantiate("stage/Stage12th", new Vector3(0, 0, -440), Quaternion.identity, 0);
            else if (m_lv == 11) PhotonNetwork.Instantiate("stage/Stage11th", new Vector3(0, 0, -440), Quaternion.identity, 0);
            else if (m_lv == 10) PhotonNetwork.Instantiate("stage/Stage10th", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 9) PhotonNetwork.Instantiate("stage/Stage9th", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 8) PhotonNetwork.Instantiate("stage/Stage8thB", new Vector3(0, -5, 0), Quaternion.identity, 0);
            else if (m_lv == 7) PhotonNetwork.Instantiate("stage/Stage7th", new Vector3(0, -3.5f, 0), Quaternion.identity, 0);
            else if (m_lv == 6) PhotonNetwork.Instantiate("stage/Stage6th", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 5) PhotonNetwork.Instantiate("stage/Stage5th", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 4) PhotonNetwork.Instantiate("stage/Stage4th", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 3) PhotonNetwork.Instantiate("stage/Stage3rd", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 2) PhotonNetwork.Instantiate("stage/Stage2nd", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 1) PhotonNetwork.Instantiate("stage/Stage1st", Vector3.zero, Quaternion.identity, 0);

            if (m_lv <= 6) PhotonNetwork.Instantiate("stage/WallObj", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv == 8) PhotonNetwork.Instantiate("stage/GroundObj2", Vector3.zero, Quaternion.identity, 0);
            else if (m_lv <= 12) PhotonNetwork.Instantiate("stage/GroundObj1", Vector3.zero, Quaternion.identity, 0);
        }
        else
        {
            if (m_lv == 999) Instantiate(Resources.Load("stage/Stage0", typeof(GameObject)));
            else if (m_lv >= 91) Instantiate(Resources.Load("stage/Stage12th", typeof(GameObject)));
            else if (m_lv >= 81) Instantiate(Resources.Load("stage/Stage11th", typeof(GameObject)));
            else if (m_lv >= 71) Instantiate(Resources.Load("stage/Stage10th", typeof(GameObject)));
            else if (m_lv >= 61) Instantiate(Resources.Load("stage/Stage9th", typeof(GameObject)));
            else if (m_lv >= 51)
            {
                Instantiate(Resources.Load("stage/Stage8thB", typeof(GameObject)));
                // Stages 51 to 60 share this stage and give its ground a hill grass material.
                materialChange("Ground", "Grass (Hill)", false);
            }
            else if (m_lv >= 41) Instantiate(Resources.Load("stage/Stage7th", typeof(GameObject)));
            else if (m_lv >= 35) Instantiate(Resources.Load("stage/Stage6th", typeof(GameObject)));
            else if (m_lv >= 28) Instantiate(Resources.Load("stage/Stage5th", typeof(GameObject)));
            else if (m_lv >= 21) Instantiate(Resources.Load("stage/Stage4th", typeof(GameObject)));
            else if (m_lv >= 15) Instantiate(Resources.Load("stage/Stage3rd", typeof(GameObject)));
            else if (m_lv >= 8) Instantiate(Resources.Load("stage/Stage2nd", typeof(GameObject)));
            else if (m_lv >= 0) Instantiate(Resources.Load("stage/Stage1st", typeof(GameObject)));
            else Instantiate(Resources.Load("stage/Stage1st", typeof(GameObject)));
        }
    }

    /// <summary>
    /// Spawn count is the enemySet setting capped by titanList, minus any specials spawned by
    /// spEnemyOut. Each regular enemy then draws 1 to 100, and higher stages map the draw to
    /// tougher pools; for example on stage 20 a draw above 60 (40 percent) gives the lv1/9 enemy.
    /// </summary>
    public virtual void outEnemy(int m_stage)
    {
        int tempEnemy = gameLvEnemy();
        if (tempEnemy > titanList) tempEnemy = titanList;
        tempEnemy = spEnemyOut(m_stage, tempEnemy);
        int tmpInst = 0;

        for (int i = 0; i < tempEnemy; i++)
        {
            // The draw runs from 1 to 100 inclusive, so "above 60" is 40 of the 100 values and
            // "above 30" up to 60 is another 30.
            tmpInst = Random.Range(1, 101);
            if (m_stage >= 41)
            {
                if (tmpInst > 60)
                {
                    tmpInst = Random.Range(1, 4);
                    if (tmpInst == 1) myInstantiate("enemy/lv1/9");
                    else if (tmpInst == 2) myInstantiate("enemy/lv2/9");
                    else if (tmpInst == 3) myInstantiate("enemy/lv1b/9");
                }
                else if (tmpInst > 30)
                {
                    tmpInst = Random.Range(1, 5);
                    if (tmpInst == 1) myInstantiate("enemy/kikou/kikou9");
                    else if (tmpInst == 2) myInstantiate("enemy/lv2/15");
                    else if (tmpInst == 3) myInstantiate("enemy/lv1b/15");
                    else myInstantiate("enemy/kikou/titan_big_face2");

                }
                else
                {
                    tmpInst = Random.Range(1, 5);
                    if (tmpInst == 1) myInstantiate("enemy/lv2/3");
                    else if (tmpInst == 2) myInstantiate("enemy/lv2/4");
                    else if (tmpInst == 3) myInstantiate("enemy/lv2/6");
                    else myInstantiate("enemy/kikou/kikoub2");
                }
            }
            else if (m_stage >= 15)
            {
                if (tmpInst > 60) myInstantiate("enemy/lv1/9");
                else if (tmpInst > 30)
                {
                    tmpInst = Random.Range(1, 3);
                    if (tmpInst == 1) myInstantiate("enemy/lv1/6");
                    else myInstantiate("enemy/lv2/6");
                }
                else if (tmpInst > 15)
                {
                    tmpInst = Random.Range(1, 3);
                    if (tmpInst == 1) myInstantiate("enemy/lv2/4");
                    else myInstantiate("enemy/lv1b/4");
                }
                else
                {
                    tmpInst = Random.Range(1, 4);
                    if (tmpInst == 1) myInstantiate("enemy/lv2/3");
                    else if (tmpInst == 2) myInstantiate("enemy/lv1b/3");
                    else myInstantiate("enemy/lv1b/15");
                }
            }
            else if (m_stage >= 11)
            {
                if (tmpInst > 40) myInstantiate("enemy/lv1/6");
                else if (tmpInst > 20) myInstantiate("enemy/lv2/4");
                else myInstantiate("enemy/lv2/3");
            }
            else if (m_stage >= 8)
            {
                if (tmpInst > 70) myInstantiate("enemy/lv1/6");
                else if (tmpInst > 30) myInstantiate("enemy/lv1/4");
                else myInstantiate("enemy/lv2/3");
            }
            else if (m_stage >= 4)
            {
                if (tmpInst > 70) myInstantiate("enemy/lv1/4");
                else myInstantiate("enemy/lv1/3");
            }
            else if (m_stage > 0) myInstantiate("enemy/lv1/3");

        }
    }

    public virtual void myInstantiate(string m_str)
    {
        Instantiate(Resources.Load(m_str, typeof(GameObject)));
    }

    /// <summary>
    /// Spawns stage-fixed or random special enemies and returns the remaining regular count. Stage
    /// 999 uses four slots and stage 100 two. The count can go below zero, in which case outEnemy's
    /// loop simply runs zero times.
    /// </summary>
    public virtual int spEnemyOut(int m_stage, int m_current)
    {
        if (m_stage == 999)
        {
            myInstantiate("enemy/boss/titan_armor");
            myInstantiate("enemy/boss/titan_super");
            myInstantiate("enemy/boss/titan_biest");
            myInstantiate("enemy/boss/titan_woman");
            m_current = m_current - 1;
            m_current = m_current - 1;
            m_current = m_current - 1;
            m_current = m_current - 1;
        }
        else if (m_stage == 100)
        {
            myInstantiate("enemy/boss/titan_armor");
            myInstantiate("enemy/boss/titan_super");
            m_current = m_current - 1;
            m_current = m_current - 1;

        }
        else if (m_stage == 14)
        {
            myInstantiate("enemy/lv1/9");
            m_current = m_current - 1;
        }
        else if (m_stage == 7)
        {
            myInstantiate("enemy/lv1/6");
            m_current = m_current - 1;
        }
        else if (m_stage == 4)
        {
            myInstantiate("enemy/lv1/4");
            m_current = m_current - 1;
        }
        else if (m_stage > 4)
        {
            int tmpInst = 0;
            // The range narrows with stage number, so each special gets likelier: on stages above
            // 40 each value from 1 to 6 has a 1 in 11 chance, and on stages 5 to 20 each value
            // from 1 to 5 has a 1 in 21 chance.
            if (m_stage > 40) tmpInst = Random.Range(0, 11);
            else if (m_stage > 20) tmpInst = Random.Range(0, 16);
            else if (m_stage > 4) tmpInst = Random.Range(0, 21);

            if (tmpInst == 1)
            {
                myInstantiate("enemy/kikou/kikou9");
                m_current = m_current - 1;
            }
            else if (tmpInst == 2)
            {
                myInstantiate("enemy/kikou/kikoub");
                m_current = m_current - 1;
            }
            else if (tmpInst == 3)
            {
                myInstantiate("enemy/kikou/titan_big_face1");
                m_current = m_current - 1;
            }
            else if (tmpInst == 4)
            {
                myInstantiate("enemy/kikou/titan_big_face2");
                m_current = m_current - 1;
            }
            else if (tmpInst == 5)
            {
                myInstantiate("enemy/lv1c/15");
                m_current = m_current - 1;
            }
            else if (tmpInst == 6 && m_stage > 40)
            {
                myInstantiate("enemy/kikou/kikoub2");
                m_current = m_current - 1;
            }

        }
        return m_current;
    }

    /// <summary>
    /// Only these stage numbers place a keyword object.
    /// </summary>
    public virtual void outSPitem(int m_st)
    {
        if (m_st == 5) Instantiate(Resources.Load("Keyword/katikuno/KeyWordOBJ", typeof(GameObject)));
        else if (m_st == 8) Instantiate(Resources.Load("Keyword/an/KeyWordOBJ", typeof(GameObject)));
        else if (m_st == 20) Instantiate(Resources.Load("Keyword/nei/KeyWordOBJ", typeof(GameObject)));
        else if (m_st == 23) Instantiate(Resources.Load("Keyword/kyogino/KeyWordOBJ", typeof(GameObject)));
        else if (m_st == 33) Instantiate(Resources.Load("Keyword/han/KeyWordOBJ", typeof(GameObject)));
        else if (m_st == 40) Instantiate(Resources.Load("Keyword/ei/KeyWordOBJ", typeof(GameObject)));
        else if (m_st == 60) Instantiate(Resources.Load("Keyword/jiyuuwo/KeyWordOBJ", typeof(GameObject)));
    }

    /// <summary>
    /// The checks run from top to bottom, so 999 must come before the range tests. Stage 1 gets 1,
    /// and stages below 1 keep the field's current value. The cap drops from 10 to 6 at stage 41
    /// and climbs again from there.
    /// </summary>
    public virtual void maxEnemyFix(int m_st)
    {
        if (m_st == 999) titanList = 20;
        else if (m_st == 1) titanList = 1;
        else if (m_st >= 71) titanList = 10;
        else if (m_st >= 54) titanList = 8;
        else if (m_st >= 48) titanList = 7;
        else if (m_st >= 41) titanList = 6;
        else if (m_st >= 38) titanList = 10;
        else if (m_st >= 32) titanList = 9;
        else if (m_st >= 27) titanList = 8;
        else if (m_st >= 21) titanList = 7;
        else if (m_st >= 18) titanList = 6;
        else if (m_st >= 12) titanList = 5;
        else if (m_st >= 8) titanList = 4;
        else if (m_st >= 4) titanList = 3;
        else if (m_st >= 2) titanList = 2;
    }

    /// <summary>
    /// Default of 3 enemies when the setting was never saved.
    /// </summary>
    public virtual int gameLvEnemy() { return PlayerPrefs.GetInt("enemySet", 3); }

    /// <summary>
    /// A loss keeps two thirds of the stored points at gameLV 2, three quarters at 1, and half
    /// otherwise. Integer division: 90 points becomes 60 at gameLV 2, and 90 - 22 = 68 at gameLV 1.
    /// </summary>
    public virtual void pointChange()
    {
        int gameLv = PlayerPrefs.GetInt("gameLV", 2);
        int tempPoint = PlayerPrefs.GetInt("point", 0);
        if (gameLv == 2)
        {
            tempPoint = tempPoint - tempPoint / 3;
            PlayerPrefs.SetInt("point", tempPoint);
        }
        else if (gameLv == 1)
        {
            tempPoint = tempPoint - tempPoint / 4;
            PlayerPrefs.SetInt("point", tempPoint);
        }
        else
        {
            PlayerPrefs.SetInt("point", tempPoint / 2);
        }

    }

    /// <summary>
    /// Stages 51 to 60 always get the darker sky and dimmer light. A draw from 1 to 10 then gives
    /// warm light (9 or 10, 20 percent) or night with the darker sky (8, 10 percent), and 1 to 7
    /// leave lighting unchanged. Music follows the same draw, and a separate 1 to 7 draw adds fog
    /// one time in seven.
    /// </summary>
    public virtual void timeChangeScene(int m_stg)
    {
        int tmpTime = Random.Range(1, 11);
        Color tempAmbient;
        if (m_stg > 50 && m_stg < 61)
        {
            materialChange("newskydoomd", "sky_ground_ni", true);
            tempAmbient = RenderSettings.ambientLight;
            tempAmbient.r = 0.7f;
            tempAmbient.g = 0.7f;
            tempAmbient.b = 0.7f;
            RenderSettings.ambientLight = tempAmbient;

        }
        if (tmpTime >= 9)
        {
            tempAmbient = RenderSettings.ambientLight;
            tempAmbient.r = 1;
            tempAmbient.g = 0.9f;
            tempAmbient.b = 0.65f;
            RenderSettings.ambientLight = tempAmbient;
        }
        else if (tmpTime == 8)
        {
            tempAmbient = RenderSettings.ambientLight;
            tempAmbient.r = 0.5f;
            tempAmbient.g = 0.5f;
            tempAmbient.b = 0.5f;
            RenderSettings.ambientLight = tempAmbient;
            materialChange("newskydoomd", "sky_ground_ni", true);
            nightFlg = true;
        }
        stageBgm(m_stg, tmpTime);
        tmpTime = Random.Range(1, 8);
        fogOut(tmpTime);
    }


    public virtual void fogOut(int m_rnd)
    {
        if (m_rnd == 1)
        {
            // Fog starts 30 to 60 units away and ends 100 to 700 units away; both int ranges
            // include their lower bound and exclude their upper one.
            RenderSettings.fogStartDistance = Random.Range(30, 61);
            RenderSettings.fogEndDistance = Random.Range(100, 701);
            RenderSettings.fog = true;
        }
    }

    public virtual void materialChange(string m_name, string m_mat, bool m_SKM)
    {
        SkinnedMeshRenderer orign = null;
        GameObject temp = null;
        // Applies a fresh copy of the material, either to the first skinned mesh under the named
        // object or to the object's own renderer.
        Material mat = Instantiate(Resources.Load(m_mat, typeof(Material))) as Material;

        if (m_SKM)
        {
            orign = GameObject.Find(m_name).GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
            orign.material = mat;
        }
        else
        {
            temp = GameObject.Find(m_name);
            temp.renderer.material = mat;
        }
    }

    /// <summary>
    /// Spawns one of three controller layouts; layout 3 also shifts three named objects 1 unit
    /// sideways, so they must exist once its prefab is in the scene.
    /// </summary>
    public virtual void conModeFix()
    {

        //操作設定
        int conMode = PlayerPrefs.GetInt("conMode", 1);
        if (conMode == 3)
        {
            Instantiate(Resources.Load("controller/Con_32", typeof(GameObject)));

            Vector3 tempPos = GameObject.Find("WE_bt").transform.position;
            tempPos.x = tempPos.x - 1;
            GameObject.Find("WE_bt").transform.position = tempPos;
            tempPos = GameObject.Find("WE_Con").transform.position;
            tempPos.x = tempPos.x + 1;
            GameObject.Find("WE_Con").transform.position = tempPos;
            tempPos = GameObject.Find("WE_rot").transform.position;
            tempPos.x = tempPos.x - 1;
            GameObject.Find("WE_rot").transform.position = tempPos;
        }
        else if (conMode == 2)
        {
            Instantiate(Resources.Load("controller/Con_trans", typeof(GameObject)));
        }
        else
        {
            Instantiate(Resources.Load("controller/Con_normal", typeof(GameObject)));
        }
    }


    /// <summary>
    /// Only these character indexes pass the transformation check in the jump handler.
    /// </summary>
    public virtual bool isTitanPossible()
    {
        if (charaState == 1 || charaState == 4 || charaState == 5 || charaState == 7 || charaState == 9 || charaState == 12) return true;
        else return false;
    }


    /// <summary>
    /// The tutorial and every twentieth stage up to 100 get fixed music; otherwise only the warm
    /// and night draws change it, and other draws keep the scene's music.
    /// </summary>
    public virtual void stageBgm(int m_stg, int m_tmpTime)
    {
        if (Application.loadedLevelName == "tutrial")
            stageBgmChange("BGM_tutrial");
        else if (m_stg == 20 || m_stg == 40 || m_stg == 60 || m_stg == 80 || m_stg == 100)
            stageBgmChange("BGM_boss");
        else
        {
            if (m_tmpTime >= 9)
                stageBgmChange("BGM_twi");
            else if (m_tmpTime == 8)
                stageBgmChange("BGM_night");
        }

    }

    /// <summary>
    /// Keeps bgm pointing at the new object so later volume and destroy calls act on it.
    /// </summary>
    public virtual void stageBgmChange(string m_str)
    {
        Destroy(GameObject.Find("BGM"));
        bgm = Instantiate(Resources.Load(m_str, typeof(GameObject))) as GameObject;

    }

    public virtual void charaEvent(int m_st)
    {
        //アルミンのとき
        if (charaState == 3 && m_st == 20) PlayerPrefs.SetInt("almin20", 1);
        else if (charaState == 3 && m_st == 40) PlayerPrefs.SetInt("almin40", 1);

    }

    /// <summary>
    /// Chooses the level select scene by the stored stage number in blocks of 20; values above 900
    /// and 20 or below both go to selectLv.
    /// </summary>
    public virtual void changeAppLoad()
    {

        int m_clear = PlayerPrefs.GetInt("currentStage");
        if (m_clear > 900) Application.LoadLevel("selectLv");
        else if (m_clear > 80) Application.LoadLevel("selectLv5");
        else if (m_clear > 60) Application.LoadLevel("selectLv4");
        else if (m_clear > 40) Application.LoadLevel("selectLv3");
        else if (m_clear > 20) Application.LoadLevel("selectLv2");
        else Application.LoadLevel("selectLv");
    }

    public virtual bool isOnline()
    {
        // Scene name alone decides online mode throughout this class.
        if (Application.loadedLevelName == "online_stage")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps the playing clip to an AnimeStateEnum byte every frame; the first match in this order
    /// wins if two clips overlap, and none matching keeps the last value.
    /// </summary>
    public virtual IEnumerator animeCheck()
    {
        while (true)
        {
            if (chara.animation.IsPlaying("idol")) animeState = (byte)AnimeStateEnum.IDOL;
            else if (chara.animation.IsPlaying("work")) animeState = (byte)AnimeStateEnum.WORK;
            else if (chara.animation.IsPlaying("attack")) animeState = (byte)AnimeStateEnum.ATTACK1;
            else if (chara.animation.IsPlaying("attack2")) animeState = (byte)AnimeStateEnum.ATTACK2;
            else if (chara.animation.IsPlaying("attack3")) animeState = (byte)AnimeStateEnum.ATTACK3;
            else if (chara.animation.IsPlaying("down")) animeState = (byte)AnimeStateEnum.DOWN;
            else if (chara.animation.IsPlaying("jump")) animeState = (byte)AnimeStateEnum.JUMP;
            else if (chara.animation.IsPlaying("jumpAttack")) animeState = (byte)AnimeStateEnum.JUMPATTACK;
            else if (chara.animation.IsPlaying("keirei")) animeState = (byte)AnimeStateEnum.KEIREI;
            else if (chara.animation.IsPlaying("kick1")) animeState = (byte)AnimeStateEnum.KICK1;
            else if (chara.animation.IsPlaying("kick2")) animeState = (byte)AnimeStateEnum.KICK2;
            else if (chara.animation.IsPlaying("kick3")) animeState = (byte)AnimeStateEnum.KICK3;
            else if (chara.animation.IsPlaying("kick4")) animeState = (byte)AnimeStateEnum.KICK4;
            yield return null;
        }
    }

    /// <summary>
    /// Photon callback: a switch of master client ends the loop and reports that the opponent left.
    /// </summary>
    public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        loopFlg = false;
        tmLife.text = "Enemy run away";
    }
    /// <summary>
    /// Photon callback: each departed player removes one enemy, which can end the round through
    /// checkGameEnd.
    /// </summary>
    public virtual void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        titanList--;
    }

    /// <summary>
    /// Plays the given source's clip on this object's AudioSource, the one added at the top of
    /// Start.
    /// </summary>
    public virtual void playSe(AudioSource m_audio)
    {
        audio.clip = m_audio.clip;//SE入れ替え
        audio.Play();
    }


    /// <summary>
    /// Only the master client picks a random stage from 1 to 12 and spawns its character; other
    /// clients keep their scene setup.
    /// </summary>
    public virtual void onlineSetting()
    {
        if (PhotonNetwork.isMasterClient)
        {
            byte stage = (byte)Random.Range(1, 13);
            createStage(stage);
            onlineCharaSelect();
        }
    }

    public virtual void onlineCharaSelect()
    {
        if (charaState > 1)
        {
            GameObject.FindGameObjectWithTag("Chara").SetActiveRecursively(false);

            GameObject temp = null;
            // Same prefab table as charaSelect, but spawned through Photon so the object exists
            // for every player in the room.
            if (charaState == 2) temp = PhotonNetwork.Instantiate("chara/Mikasa", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 3) temp = PhotonNetwork.Instantiate("chara/Almin", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 4) temp = PhotonNetwork.Instantiate("chara/Veltlt", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 5) { temp = PhotonNetwork.Instantiate("chara/Liner", new Vector3(0, 0, 0), Quaternion.identity, 0); }
            else if (charaState == 6) temp = PhotonNetwork.Instantiate("chara/Rivai", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 7) temp = PhotonNetwork.Instantiate("chara/Ani", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 8) temp = PhotonNetwork.Instantiate("chara/Kurisuta", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 9) temp = PhotonNetwork.Instantiate("chara/Yumiru", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 10) temp = PhotonNetwork.Instantiate("chara/Hanji", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 11) temp = PhotonNetwork.Instantiate("chara/Almin_lv2", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 12) temp = PhotonNetwork.Instantiate("chara/Eren_lv2", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 13) temp = PhotonNetwork.Instantiate("chara/Mikasa_lv2", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 14) temp = PhotonNetwork.Instantiate("chara/Rivai_lv2", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 15) temp = PhotonNetwork.Instantiate("chara/Sd_almin", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 16) temp = PhotonNetwork.Instantiate("chara/Sd_eren", new Vector3(0, 0, 0), Quaternion.identity, 0);
            else if (charaState == 17) temp = PhotonNetwork.Instantiate("chara/Sd_mikasa", new Vector3(0, 0, 0), Quaternion.identity, 0);

            GameObject tempHook = GameObject.FindGameObjectWithTag("Player");
            temp.transform.parent = tempHook.transform;
            temp.transform.localPosition = Vector3.zero;


            Vector3 charaRot = temp.transform.localEulerAngles;
            charaRot.y = 0;
            temp.transform.localEulerAngles = charaRot;

            if (charaState == 4 || charaState == 5)
            {
                temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, 0.25f, temp.transform.localPosition.z);
            }
            // Refreshes chara to the newly tagged model.
            chara = GameObject.FindGameObjectWithTag("Chara");
        }
    }

    /// <summary>
    /// Waits m_time1, shows both trails for m_time2, then hides them; the check is on trailR only,
    /// so trailL must be set whenever trailR is.
    /// </summary>
    public virtual IEnumerator trailEnable(bool m_boo, float m_time1, float m_time2)
    {
        if (trailR != null)
        {
            yield return new WaitForSeconds(m_time1);
            trailR.enabled = true;
            trailL.enabled = true;
            yield return new WaitForSeconds(m_time2);
            trailR.enabled = false;
            trailL.enabled = false;
        }

    }
}
