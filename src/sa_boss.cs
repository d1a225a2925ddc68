/*
 * Drives boss enemies and their spawned pieces as state machines on top of ud_chara. Each frame
 * uniquerun ticks the shared fire timer, forces state 5000 once life drops below zero, and
 * dispatches on the enemytype string to one teki_ routine; only then does chr.run execute. The
 * routines read chr.sct, change it through chr.movesct and gate first-frame work with
 * chr.checkdandori. They spawn bullets, effects and children from prefab arrays at the pos_tr
 * anchors. The big bosses finish with a shared explosion and result sequence, while small pieces
 * vanish at once through teki_death_shoumetsu.
 */
using UnityEngine;

public class sa_boss : MonoBehaviour {
  private ud_chara chr;
  private ud_camera camm;
  public  string enemytype = "test";
  public  Animator[]   _anim = new Animator[1];
  public  ud_animstate[] _animst = new ud_animstate[1];
  /// <summary>
  /// Anchor points by index: 0 is the explosion centre, 1 is moved for each explosion, 2 is the
  /// bullet muzzle, and 10 is shown when a fight starts and hidden on death; 11, 12 and 14 are used
  /// by specific bosses.
  /// </summary>
  public  Transform[] pos_tr = new Transform[1];
  public  GameObject[] kaiwawindow = new GameObject[1];
  /// <summary>
  /// Two x bounds: the hero must be strictly between them for wakeup to start the fight, and they
  /// are then copied into the katudou_hanni x values of the master and this character.
  /// </summary>
  public  Transform[] katudouarea = new Transform[2];
  private sa_gamemaster   mast;
  private  Transform yokoscroller;
  private  Transform tatescroller;
  public  GameObject[] pref_eff_death = new GameObject[1];

  public  Animator anim_route;
  public  int score = 100;
  public  int subscore = 10000;
  public  int enemy_move_pattern;

  public  GameObject parent;
  public  GameObject[] pref_bullet = new GameObject[1];
  public  GameObject[] hanteis_attack = new GameObject[1];
  public  GameObject[] hanteis_damage = new GameObject[1];
  public  GameObject[] sounds;

  private  float scorebai;
  /// <summary>
  /// Seconds between gunok pulses; the death routine overwrites it with 0.075 for rapid explosions.
  /// </summary>
  public  float gunrate = 0.5f;  //ガンレート
  public  TextMesh[] debugstrings;
  private  Vector3 nowpos;
  private  Vector3 nowrol;
  private  Vector3 nowscl;
  //移動用変数
  private  float houdir;
  //武器用変数
  private  float gungrd = 0; //全武器に
  /// <summary>
  /// True only for the frame in which gungrd runs out, so shooting code that checks it fires once
  /// per pulse.
  /// </summary>
  private  bool  gunok = false;
  private  float stand_random = 1;
  //ふりむき用変数
  private float furimuki_ggrd = 0; //ふりむき猶予
  //死亡関数
  private int  deathtype;
  private int death_hanekaisuu = 0;

  private float kougeki_testgrd = 0;
  public  float kougeki_textgrd_freq = 0.5f;
  private int kougeki_testsct = 0;
  private float nextrandsct = 0;
  private int   beforerand = 0;
  private float kyorix = 0;

  public GameObject readygo;
  public GameObject resulter;
  /// <summary>
  /// Leg pattern for boss03_legs: 0 means both legs down, 1 raises the first leg, 2 raises the
  /// second; grd2 flips it between 1 and 2 every second.
  /// </summary>
  private int junban = 0;
  private bool junban_bool = false;
  private float grd2 = 0;
  public GameObject atarihantei;
  /// <summary>
  /// Seconds left during which atarihantei stays hidden; counted down in atarihantei_shoumetsu.
  /// </summary>
  public float ataranai = 0;

  // Use this for initialization
  void Start () {
    // Requires scene objects named camera_control and gamemaster carrying those components.
    chr = GetComponent<ud_chara>();
    camm = GameObject.Find("camera_control").GetComponent<ud_camera>();
    mast = GameObject.Find("gamemaster").GetComponent<sa_gamemaster>();
  }
  
  // Update is called once per frame
  void Update () {
    // Boss logic runs first, so chr.run sees the values this frame's logic has just written.
    uniquerun();
    chr.run();
  }
  //各敵処理
  void hanteignore_attack(){
    for(int i = 0;i<hanteis_attack.Length;i++){
      if(hanteis_attack[i] != null){
        hanteis_attack[i].SetActive(false);
      }
    }
  }
  void hanteignore_damage(){
    for(int i = 0;i<hanteis_damage.Length;i++){
      if(hanteis_damage[i] != null){
        hanteis_damage[i].SetActive(false);
      }
    }
  }
  /// <summary>
  /// Spawns death effect effectnum at anchor posnum. houkou 0 orients it by chr.attackedrol and 1
  /// by the anchor's rotation; any other value keeps Vector3.right as Euler angles, a 1 degree turn
  /// about x.
  /// </summary>
  void passexp(int posnum = 0,int effectnum = 0,int houkou = 0){
    Vector3 exprol = Vector3.right;
    if(houkou == 0){
      exprol = chr.attackedrol;
    }
    if(houkou == 1){
      exprol = pos_tr[posnum].rotation.eulerAngles;
    }
    Instantiate(pref_eff_death[effectnum],pos_tr[posnum].position,Quaternion.Euler(exprol));
  }
  void passeffect(int posnum,GameObject prefabs){

  }
  /// <summary>
  /// Spawns bullet prefab bulnum at anchor posnum, flattened to z 0, with the anchor's rotation. A
  /// ud_bullet gets its spd multiplied by spdbai, and a ud_chara inherits this boss's facing.
  /// </summary>
  void passbullet(int bulnum,int posnum,float spdbai = 1){
    Vector3 temppos = pos_tr[posnum].position;
    temppos.z = 0;
    Quaternion temprol =  pos_tr[posnum].rotation;
    GameObject buojobk = (GameObject)Instantiate(pref_bullet[bulnum],temppos,temprol);
    ud_bullet bud = buojobk.GetComponent<ud_bullet>();
    ud_chara bcr = buojobk.GetComponent<ud_chara>();
    if(bud != null){
      bud.spd *= spdbai;
    }
    if(bcr != null){
      bcr.muki = chr.muki;
    }
  }
  /// <summary>
  /// Same spawn as passbullet, but with no speed scaling; it sets the child's muki to tmpmuki
  /// instead of copying it.
  /// </summary>
  void passchr(int bulnum,int posnum,int tmpmuki = 1){
    Vector3 temppos = pos_tr[posnum].position;
    temppos.z = 0;
    Quaternion temprol =  pos_tr[posnum].rotation;
    GameObject buojobk = (GameObject)Instantiate(pref_bullet[bulnum],temppos,temprol);
    ud_chara bcr = buojobk.GetComponent<ud_chara>();
    if(bcr != null){
      bcr.muki = tmpmuki;
    }
  }
  void passbullet_jikinerai(int bulnum,int posnum){
    passbullet(bulnum,posnum,1);
  }
  /// <summary>
  /// Turns anchor posnum about z toward the nearest hero at rate lookspd, keeping the angle in
  /// houdir, which looktodir shares; returns true once within 1 degree of the target.
  /// </summary>
  bool looktohero(int posnum,float lookspd){
    bool end = false;
    float heroangle = chr.nearesthero_dir_frompos(pos_tr[posnum].position).z;
    houdir = chr.dirtodir_static(houdir,heroangle,lookspd);
    pos_tr[posnum].rotation = Quaternion.Euler(0,0,houdir);
    if(Mathf.Abs(Mathf.DeltaAngle(heroangle,houdir)) < 1){
      end = true;
    }
    return end;
  }
  bool looktodir(int posnum,float lookspd,float directio){
    bool end = false;
    float heroangle = directio;
    houdir = chr.dirtodir_static(houdir,heroangle,lookspd);
    pos_tr[posnum].rotation = Quaternion.Euler(0,0,houdir);
    if(Mathf.Abs(Mathf.DeltaAngle(heroangle,houdir)) < 1){
      end = true;
    }
    return end;
  }
  //目覚め
  void wakeup(){
    // Only a dormant boss (sct -1) wakes, and only while the hero's x lies strictly inside the
    // katudouarea bounds. It then fixes the master's x limits to those bounds, copies them to
    // itself and starts state 0.
    if(chr.sct == -1){
      if(chr.nearesthero_pos.x > katudouarea[0].position.x){
        if(chr.nearesthero_pos.x < katudouarea[1].position.x){
          mast.chr.katudou_hanni1.x = katudouarea[0].position.x;
          mast.chr.katudou_hanni2.x = katudouarea[1].position.x;
          chr.katudou_hanni1 = mast.chr.katudou_hanni1;
          chr.katudou_hanni2 = mast.chr.katudou_hanni2;
          chr.movesct(0,0);
        }
      }
    }
  }
  //敵独自
  void uniquerun(){
    // Example: with gunrate 0.5, gungrd drops below zero about every half second, sets gunok for
    // that frame and refills.
    gungrd -= Time.deltaTime;
    nowpos = transform.position;
    nowrol = transform.rotation.eulerAngles;
    nowscl = transform.localScale;
    gunok = false;
    if(gungrd < 0){
      gunok = true;
      gungrd = gunrate;
    }
    // Entering 5000 only from below keeps the death sequence 5000 to 5002 from restarting each
    // frame while life stays negative.
    if(chr.life < 0){
      if(chr.sct < 5000){
        chr.movesct(5000,0);
      }
    }
    // Dispatch is by exact string; the value boss05_cannon selects teki_boss05_cannonball, and an
    // unmatched type runs no routine.
    if(enemytype == "boss01_kanibig"){
      teki_boss01_kanibig();
    }
    if(enemytype == "boss01_awa"){
      teki_boss01_awa();
    }
    if(enemytype == "boss02_heli"){
      teki_boss02_heli();
    }
    if(enemytype == "boss02_missile"){
      teki_boss02_missile();
    }
    if(enemytype == "boss02_bomb"){
      teki_boss02_bomb();
    }
    if(enemytype == "boss03_legs"){
      teki_boss03_legs();
    }
    if(enemytype == "boss04_propeller"){
      teki_boss04_propeller();
    }
    if(enemytype == "boss05_cannon"){
      teki_boss05_cannonball();
    }
    if(enemytype == "boss06_crane"){
      teki_boss06_crane();
    }
    if(enemytype == "boss06_crane_ball"){
      teki_boss06_crane_ball();
    }
    debug_moji();
  }
  //デバッグ文字列
  void debug_moji(){
    // Writes sct to the first TextMesh and grd to the second; further slots get an empty string
    // and null slots are skipped.
    for(int i = 0;i<debugstrings.Length;i++){
      string yome = string.Empty;
      if(debugstrings[i] == null){
        continue;
      }
      if(i == 0){
        yome = "sct="+chr.sct.ToString();
      }
      if(i == 1){
        yome = "grd="+chr.grd.ToString();
      }

      debugstrings[i].text = yome;
    }

  }
  //死亡判定
  public void dest(int bre = 0){
    score_ageru(score);
    if(bre == 0){
      Destroy(gameObject);
    }
    if(bre == 1){
      gameObject.SetActive(false);
    }
  }
  void score_ageru(int ten){
    int tmpscor = ten;
    // A positive scorebai multiplies the award by five, so 100 becomes 500, and plays the scene
    // object snd_bonus.
    if(scorebai > 0){
      GameObject.Find("snd_bonus").audio.Play();
      tmpscor *= 5;
    }
    chr.godde.getscore(tmpscor);
  }
  void furimuki(){
    //「見る」
    furimuki_ggrd -= Time.deltaTime;
    // Re-reads which side the hero is on at most every 0.6 seconds, so turning lags behind the
    // hero.
    if(furimuki_ggrd < 0){
      furimuki_ggrd = 0.6f;
      chr.muki = chr.nearesthero_docchi;
    }
  }
  void teki_death_boss_bakuhatsu(){
    // A 0.075 s rate makes gunok pulse several times per second for explosions.
    gunrate = 0.075f;
    if(gunok == true){
      // On each pulse there is a 70% chance to move anchor 1 to a random point within 3 units of
      // anchor 0, spin it randomly and spawn effect 0, 1 or 2 (integer Random.Range excludes 3).
      // There is also a 20% chance to shake the camera.
      if(Random.Range(0,100) < 70){
        Vector3 fitvec = pos_tr[0].position;
        Vector3 bakuharea = new Vector3(3,3,0);
        pos_tr[1].position = fitvec+new Vector3(Random.Range(-bakuharea.x,bakuharea.x),Random.Range(-bakuharea.y,bakuharea.y),0);
        pos_tr[1].rotation = Quaternion.Euler(0,0,Random.Range(0,360));
        passexp(1,Random.Range(0,3),1);
      }
      if(Random.Range(0,100) < 20){
        camm.shake = 0.4f;
      }
    }
  }
  void teki_death_boss_bakuhatsu_pub(int animdeath = 0){
    // State 5000 plays the death animation once, hides anchor 10, stops moving and explodes. State
    // 5001 spawns resulter and hides nakami, and state 5002 sets the master's right bound to
    // 10000.
    if(chr.sct == 5000){
      if(chr.checkdandori()){
        if(animdeath == 0){
          chr.animplay_saisho(_anim[0],"death");
        }
        if(animdeath == 1){
          chr.animplay_saisho(_anim[1],"death");
        }
        pos_tr[10].gameObject.SetActive(false);
      }
      chr.selfmoving.x = 0;
      // The helper and the inline block below both run on the same pulse, so up to two explosions
      // can spawn per pulse.
      teki_death_boss_bakuhatsu();
      gunrate = 0.075f;
      if(gunok == true){
        if(Random.Range(0,100) < 70){
          Vector3 fitvec = pos_tr[0].position;
          Vector3 bakuharea = new Vector3(3,3,0);
          pos_tr[1].position = fitvec+new Vector3(Random.Range(-bakuharea.x,bakuharea.x),Random.Range(-bakuharea.y,bakuharea.y),0);
          pos_tr[1].rotation = Quaternion.Euler(0,0,Random.Range(0,360));
          passexp(1,Random.Range(0,3),1);
        }
        if(Random.Range(0,100) < 20){
          camm.shake = 0.4f;
        }
      }
      if(chr.checkdandori(5,3)){
        passexp(1,3,0);
        passexp(1,4,0);
      }
      chr.movesct(5001,3.5f);
    }
    if(chr.sct == 5001){
      if(chr.checkdandori()){
        Instantiate(resulter,Vector3.zero,Quaternion.identity);
        chr.nakami.gameObject.SetActive(false);
      }
      chr.movesct(5002,4);
    }
    if(chr.sct == 5002){
      if(chr.checkdandori()){
        mast.chr.katudou_hanni2.x = 10000;
      }
    }
  }
  void teki_death_shoumetsu(int destr = 0){
    // Small pieces die in one frame: a single effect 0 at anchor 0, then dest with the given mode.
    if(chr.sct == 5000){
      passexp(0,0,0);
      dest(destr);
    }
  }
  void standard_anim_pub(){
    // On the ground (aerial below -1), walk or stand by horizontal speed; at exactly 0.1 both play
    // and stand, called last, wins. In the air, jump or fall follows the sign of grav_now. Aerial
    // from -1 to 0, or grav_now of 0, changes nothing.
    if(chr.aerial < -1){
      if(Mathf.Abs(chr.selfmoving.x) >= 0.1f){
        _anim[0].Play("walk");
      }
      if(Mathf.Abs(chr.selfmoving.x) <= 0.1f){
        _anim[0].Play("stand");
      }
    }
    if(chr.aerial > 0){
      if(chr.grav_now < 0){
        _anim[0].Play("fall");
      }
      if(chr.grav_now > 0){
        _anim[0].Play("jump");
      }
    }
  }
  void flafla(){
    // Steers its own z rotation toward the hero at rate 0.4 and moves along local x at chr.spd per
    // second.
    Vector3 bfr = transform.rotation.eulerAngles;
    bfr.z = chr.dirtodir_static(bfr.z,chr.nearesthero_dir.z,0.4f);
    transform.rotation = Quaternion.Euler(bfr);
    transform.Translate(chr.spd*Time.deltaTime,0,0);
  }
  void teki_boss01_kanibig(){
    wakeup();
    if(chr.sct == 0){
      chr.selfmoving.x = chr.muki*chr.spd;
      chr.movesct(1,2);
    }


// Stands still and spawns readygo once; after grd passes 3 it opens the dialog, shows anchor 10
// and enters chooser state 10.
if(chr.sct == 1){
  if(chr.checkdandori()){
    Instantiate(readygo,Vector3.zero,Quaternion.identity);
  }


  chr.selfmoving.x = 0;
  if(chr.grd > 3){
    kaiwawindow[0].SetActive(true);
    pos_tr[10].gameObject.SetActive(true);
    chr.movesct(10);
  }
}
    if(chr.sct == 10){
      // asf runs from 0 to 99. Up to 25 gives 20 (walk), 26 to 50 gives 100 (shoot), 51 to 75
      // gives 150 (jump) and 76 to 99 gives 200 (threat). For example, asf 60 gives 150.
      int asf = Random.Range(0,100);
      int ratime = 20;
      if(asf > 25){
      ratime = 100;
      }
      if(asf > 50){
      ratime = 150;
      }
      if(asf > 75){
      ratime = 200;
      }
      chr.movesct(ratime);
    }
    // Chooser 11, used after a jump, never picks 150, so jumps are not chained: up to 50 walks, 51
    // to 75 shoots, and above 75 threatens.
    if(chr.sct == 11){
      int asf = Random.Range(0,100);
      int ratime = 20;
      if(asf > 50){
      ratime = 100;
      }
      if(asf > 75){
      ratime = 200;
      }
      chr.movesct(ratime);
    }
    if(chr.sct == 20){
      chr.selfmoving.x = chr.muki*chr.spd;
      chr.movesct(10,2);
    }




    // Facing and ground animation run in every state up to 100, including shooting but not the
    // jump or threat states.
    if(chr.sct <= 100){
      furimuki();
      standard_anim_pub();
    }
    if(chr.sct == 100){
if(chr.checkdandori()){
  chr.animplay_saisho(_anim[0],"bubble");
}


      chr.selfmoving.x = 0;
      if(gunok == true){
        passbullet(0,2,1);
      }
      chr.movesct(10,3);
    }

    if(chr.sct == 150){
if(chr.checkdandori()){
chr.animplay_saisho(_anim[0],"bubble");
}

      furimuki();
      chr.selfmoving.x = 0;
      chr.movesct(151,2);
    }
    if(chr.sct == 151){
if(chr.checkdandori()){
 // On entering 151 it leaps toward its facing at speed 7 with jump gravity. Landing (aerial below
 // 0) moves it to 152, which shakes the camera and returns to chooser 11.
 chr.selfmoving.x = chr.muki*7;;
chr.grav_now = chr.grav_jump;
chr.animplay_saisho(_anim[0],"bubble");
}


      if(chr.aerial < 0){
        chr.movesct(152,0.1f);
      }
    }
    if(chr.sct == 152){
if(chr.checkdandori()){
      camm.shake = 0.6f;
      chr.animplay_saisho(_anim[0],"bubble");
}

      chr.selfmoving.x = 0;

      chr.movesct(11,2);
    }

    if(chr.sct == 200){
if(chr.checkdandori()){
      camm.shake = 0.2f;
      chr.animplay_saisho(_anim[0],"ikaku");
}

      chr.selfmoving.x = 0;
      chr.movesct(10,3);
    }

    teki_death_boss_bakuhatsu_pub(0);

  }
  void teki_boss01_awa(){
    //待機
    if(chr.sct == 0){
      if(chr.checkdandori()){
        // Random starting vertical speed and rise rate; spd is 1 or 2 because integer Random.Range
        // excludes 3.
        chr.grav_now = Random.Range(-0.5f,-3);
        chr.grav_add = Random.Range(1.5f,4);
        chr.spd = Random.Range(1,3);
      }
      // Vertical speed grows by grav_add per second, capped at 5, but only while sct is 0.
      chr.grav_now = Mathf.Min(5,chr.grav_now+chr.grav_add*Time.deltaTime);
    }
    chr.selfmoving.x = chr.spd*chr.muki;
    teki_death_shoumetsu(0);
  }
  void teki_boss02_heli(){
    wakeup();
    // After the start animation and grd past 5, it shows anchor 10 and loops 20, 10, 30, 20. It
    // fires bullet 0 in 20 and bullet 1 in 10 on each pulse while the animator state reads shoot.
    if(chr.sct == 0){
      if(chr.checkdandori()){
      chr.animplay_saisho(_anim[1],"start");
      }
      if(chr.grd > 5){
        pos_tr[10].gameObject.SetActive(true);
        chr.movesct(20);
      }
    }
    if(chr.sct == 20){
      if(_animst[1].nowstate == "shoot" && gunok == true){
        passbullet(0,2,1);
      }
      chr.movesct(10,5);
    }
    if(chr.sct == 10){
      if(_animst[1].nowstate == "shoot" && gunok == true){
        passbullet(1,2,1);
      }
      chr.movesct(30,6);
    }
    if(chr.sct ==30){
      chr.movesct(20,5);
    }
    // sct is mirrored into animator parameter state; updates stop from 5000 on.
    if(chr.sct < 5000 && _anim[1] != null){
      _anim[1].SetInteger("state",chr.sct);
    }
    teki_death_boss_bakuhatsu_pub(0);
  }
  void teki_boss02_missile(){
    if(chr.sct == 0){
      // Accelerates by 3 per second up to 6 while in state 0. grav_now rises 15 per second but is
      // clamped to at most 0, and the missile always flies toward negative x.
      chr.spd += Time.deltaTime*3;
      chr.spd = Mathf.Min(chr.spd,6);
    }
    chr.grav_now += 15*Time.deltaTime;
    chr.grav_now = Mathf.Min(chr.grav_now,0);
    chr.selfmoving.x = -chr.spd;
    teki_death_shoumetsu(0);
  }
  void teki_boss02_bomb(){
    //地面にタッチ
    if(chr.aerial < 0){
      dest(0);
    }
    teki_death_shoumetsu(0);
  }
  void teki_boss03_legs(){
    wakeup();
    if(chr.sct == 0){
// junban is set to 1 only on the state's first frame, so the alternation below keeps running
// afterwards.
if(chr.checkdandori()){
junban = 1;
}


      chr.selfmoving.x = -chr.spd;
      if(chr.grd > 5){
        chr.movesct(1);
      }
    }
    if(chr.sct == 1){
      chr.selfmoving.x = 0;
junban = 0;

      if(chr.grd > 2){
        pos_tr[10].gameObject.SetActive(true);
        chr.movesct(10,2);
      }
    }
    if(chr.sct == 10){
if(chr.checkdandori()){
junban = 1;
}

      furimuki();
      chr.selfmoving.x = chr.spd*chr.muki;
    }
// grd2 keeps counting down in pattern 0, so on leaving pattern 0 the first flip from 1 to 2
// happens at once; after that, flips come every second.
grd2 -= Time.deltaTime;

if(grd2 < 0 && junban == 1){
junban = 2;
grd2 = 1;
}
if(grd2 < 0 && junban == 2){
junban = 1;
grd2 = 1;
}

    if(junban == 0){
      _anim[1].Play("down");
      _anim[2].Play("down");
    }
    if(junban == 1){
      _anim[1].Play("up");
      _anim[2].Play("down");
    }
    if(junban == 2){
      _anim[1].Play("down");
      _anim[2].Play("up");
    }
    if(_animst[1].nowstate == "up"){
      // A raised leg eases toward x equal to anchor 0 plus 3.2, closing four times the gap per
      // second; a 1 unit gap moves about 0.067 per frame at 60 fps. The second leg aims at minus
      // 3.2.
      Vector3 kjfdh = (pos_tr[0].position-pos_tr[11].position);
      kjfdh.x += 3.2f;
      kjfdh.y = 0;
      kjfdh.z = 0;
      pos_tr[11].position += kjfdh*4*Time.deltaTime;
    }
    if(_animst[2].nowstate == "up"){
      Vector3 kjfdh = (pos_tr[0].position-pos_tr[12].position);
      kjfdh.x -= 3.2f;
      kjfdh.y = 0;
      kjfdh.z = 0;
      pos_tr[12].position += kjfdh*4*Time.deltaTime;
    }

    teki_death_boss_bakuhatsu_pub(0);
    // Resetting after the death routine lowers both legs from the next frame.
    if(chr.sct == 5000){
      junban = 0;
    }
  }
  void teki_boss04_propeller(){
    wakeup();
    if(chr.sct == 0){
      if(chr.checkdandori()){
      }
      // After grd passes 5 it goes to state 1, which stands and, after grd passes 2, shows anchor
      // 10 and enters state 10.
      if(chr.grd > 5){
        chr.movesct(1);
      }
    }
    if(chr.sct == 1){
      chr.selfmoving.x = 0;
      if(chr.grd > 2){
        pos_tr[10].gameObject.SetActive(true);
        chr.movesct(10,2);
      }
    }
    if(chr.sct == 10){
    }
    teki_death_boss_bakuhatsu_pub(0);
  }
  void teki_boss05_cannonball(){
    wakeup();
    // Turns gravity on at the start and plays the landing animation while aerial is exactly -1.
    if(chr.sct == 0){
      if(chr.checkdandori()){
        chr.grav_ity_on = true;
      }
      if(chr.aerial == -1){
        chr.animplay_saisho(_anim[0],"chakuti");
      }
      if(chr.grd > 5){
        chr.movesct(1);
      }
    }
    if(chr.sct == 1){
      if(chr.checkdandori()){
      chr.animplay_saisho(_anim[0],"shoot");
      Instantiate(readygo,Vector3.zero,Quaternion.identity);
      }

      chr.selfmoving.x = 0;
      if(chr.grd > 3){
        kaiwawindow[0].SetActive(true);
        pos_tr[10].gameObject.SetActive(true);
        chr.movesct(10);
      }
    }
    if(chr.sct == 10){
      // This chooser has no threat state: asf up to 25 gives 20, 26 to 50 gives 100, and above 50
      // gives 150.
      int asf = Random.Range(0,100);
      int ratime = 20;
      if(asf > 25){
      ratime = 100;
      }
      if(asf > 50){
      ratime = 150;
      }
      chr.movesct(ratime);
    }
    if(chr.sct == 11){
    int asf = Random.Range(0,100);
    int ratime = 20;
    if(asf > 50){
    ratime = 100;
    }
    chr.movesct(ratime);
    }
    if(chr.sct == 20){
      chr.selfmoving.x = chr.muki*chr.spd;
      chr.movesct(10,2);
    }
    // Facing and ground animation run only strictly between states 0 and 100.
    if(chr.sct >0 && chr.sct < 100){
      furimuki();
      standard_anim_pub();
    }
    if(chr.sct == 100){
if(chr.checkdandori()){
      chr.animplay_saisho(_anim[0],"shoot");
}

      chr.selfmoving.x = 0;
      // The appended underscore makes this check fail on later frames until nowstate is written
      // again, giving one bullet per entry into shoot rather than one per frame.
      if(_animst[0].nowstate == "shoot"){
        _animst[0].nowstate += "_";
        passbullet(0,2,1);
      }
      chr.movesct(10,3);
    }
    if(chr.sct == 150){
if(chr.checkdandori()){
      chr.animplay_saisho(_anim[0],"chakuti");
}

      furimuki();
      chr.selfmoving.x = 0;
      chr.movesct(151,2);
    }
    if(chr.sct == 151){
      if(chr.checkdandori()){
        chr.selfmoving.x = chr.muki*7;;
        chr.grav_now = chr.grav_jump;
        chr.animplay_saisho(_anim[0],"fall");
      }
      if(chr.aerial < 0){
        chr.movesct(152,0.1f);
      }
    }
    if(chr.sct == 152){
      if(chr.checkdandori()){
        camm.shake = 0.6f;
        chr.animplay_saisho(_anim[0],"chakuti");
      }
      chr.selfmoving.x = 0;
      chr.movesct(11,2);
    }
    teki_death_boss_bakuhatsu_pub(0);
  }
  void teki_boss06_crane(){
    wakeup();
    if(chr.sct == 0){
      if(chr.checkdandori()){
         chr.animplay_saisho(_anim[1],"start");
      }
      if(chr.grd > 4){
        chr.movesct(1);
      }
    }
    if(chr.sct == 1){
      if(chr.checkdandori()){
        chr.animplay_saisho(_anim[0],"first");
        Instantiate(readygo,Vector3.zero,Quaternion.identity);
      }

      chr.selfmoving.x = 0;
      if(chr.grd > 3){
        pos_tr[10].gameObject.SetActive(true);
        chr.movesct(10);
      }
    }
    // Picks swing (100) or drop (200) with equal chance.
    if(chr.sct == 10){
      int asf = Random.Range(0,100);
      int ratime = 100;
      if(asf > 50){
      ratime = 200;
      }
      chr.movesct(ratime);
    }

    if(chr.sct == 100){
if(chr.checkdandori()){
      chr.animplay_saisho(_anim[0],"swing");
}

      chr.movesct(10,14);
    }


    if(chr.sct == 200){
if(chr.checkdandori()){
      chr.animplay_saisho(_anim[0],"fall");
}

      chr.movesct(10,3);
    }
    // While the animator is in up, anchor 11 slides toward the hero's x at the full gap per
    // second. Anchor 12 turns to -5 degrees per unit of horizontal gap, so a hero 2 units to the
    // right is aimed at -10 degrees.
    if(_animst[0].nowstate == "up"){

      Vector3 dwe = chr.nearesthero_pos-pos_tr[11].position;
      dwe.y = 0;
      dwe.z = 0;
      pos_tr[11].position += dwe*Time.deltaTime;
      looktodir(12,0.05f,(chr.nearesthero_pos.x-pos_tr[12].position.x)*-5);
    }
    // The underscore marks the fall as handled, so the shake happens once per fall.
    if(_animst[0].nowstate == "fall"){
      _animst[0].nowstate += "_";
      camm.shake = 0.5f;
    }

    if(chr.sct == 5000){
      pos_tr[14].gameObject.SetActive(false);
    }
    teki_death_boss_bakuhatsu_pub(0);
  }
  void teki_boss06_crane_ball(){
    // Deactivates instead of destroying, through dest mode 1.
    teki_death_shoumetsu(1);
  }
  void atarihantei_shoumetsu(){
    // The countdown runs even without an atarihantei. While it is positive the hit object is
    // hidden, and afterwards it is shown again.
    ataranai -= Time.deltaTime;
    if(atarihantei == null){return;}
    if(ataranai > 0){
      atarihantei.SetActive(false);
    }
    if(ataranai <= 0){
      atarihantei.SetActive(true);
    }
  }




}
