/*
 * Runs one stage around the ud_chara on the same object. Start fetches that character and the
 * camera controller, then calls movesct with firstsct. Each frame, Update counts living enemies
 * about twice a second, counts waitforsec down to zero and, on stage 1, fits the camera's x limits
 * to the character's area. It then runs the character and writes its state to the debug text
 * meshes.
 */
using UnityEngine;

public class sa_gamemaster : MonoBehaviour {

	public int firstsct;//ユニットから読み込まされる
	public ud_chara chr;

	private ud_camera camm;
	/// <summary>
	/// A countdown timer: the enemy scan runs only once this drops below zero, and then it is reset
	/// to half a second.
	/// </summary>
	private float tekisearchgrd=0.0f;//タイミングずらしてやる

	public int zakonum=0;//雑魚敵の人数
	public int bossnum=0;//ボスが何人居るか

	public float waitforsec=0.0f;

	public int stagenum=0;//ステージが複数ある

	public ud_chara[] bosses;

	public Transform[] pos_tr=new Transform[5];

	public Transform[] pos_tr2=new Transform[5];//発生予定位置

	//ゾンビの湧く場所や出現率とかの関わっている物を形にする


	public GameObject[] pos_enemy=new GameObject[5];
	public Animator[] pos_ani=new Animator[5];
	public TextMesh[] debugstrings;

	/// <summary>
	/// Starts negative so the first wakezako call has no earlier spawn point to switch off.
	/// </summary>
	private int pasttr=-5000;//前回アクティブにしていた物はざっくりこんな

	void Start () {

		chr=this.GetComponent<ud_chara>();

		camm=GameObject.Find("camera_control").GetComponent<ud_camera>();

		chr.movesct(firstsct);
	}

	void uniquerun () {
		//ユニークな処理を行う
		tekisearchgrd-=Time.deltaTime;
		if(tekisearchgrd<0)
		{
			tekisearchgrd=0.5f;
			tekisearch();
		}

		waitforsec-=Time.deltaTime;
		if(waitforsec<0)
		{
			waitforsec=0.0f;
		}


		if(stagenum==1)
		{
			shinkou_1men();
		}

	}

	void spawnenemy(int enemynum,int posnum,int tekimuki=1,string enemytype="")
	{
		//敵を召喚する

		//enemynumで呼ばれる敵を指定する

		GameObject ins=GameObject.Instantiate(pos_enemy[enemynum],pos_tr[posnum].position,Quaternion.identity) as GameObject;

		sa_teki actari=ins.GetComponent<sa_teki>();

		actari.chr.muki=tekimuki;///向きを決められるように

		// An empty enemytype leaves the prefab's own value in place.
		if(enemytype!=string.Empty)
		{
			actari.enemytype=enemytype;
		}
	}



	void shinkou_1men()
	{

	// Narrows the character's area by 7 on each side. For example, 0..20 gives 7..13. An area of
	// 0..10 gives 7..3, which the check below turns into 7..7.
	camm.limitation[0].x=chr.katudou_hanni1.x+7.0f;
	camm.limitation[1].x=chr.katudou_hanni2.x-7.0f;

	if(camm.limitation[1].x<camm.limitation[0].x)
	{
	camm.limitation[1].x=camm.limitation[0].x;
	}

	//カメラの情報はキャラの情報を持っていく

	}

	void wakezako(int tr)
	{


		if(tr!=pasttr)
		{

			if(pasttr>=0&&pos_tr[pasttr]!=null)pos_tr[pasttr].gameObject.SetActive(false);

			if(pos_tr[tr]!=null)
			{
				pos_tr[tr].gameObject.SetActive(true);
				pasttr=tr;
			}
		}
	}

	void tekisearch()
	{
	//敵を一定時間おきに調べる
	//それがザコ系なのか雑魚ボスなのかを
	zakonum=0;//雑魚敵の人数
	bossnum=0;//ボスが何人居るか

	sa_teki[] tekis=FindObjectsOfType(typeof(sa_teki)) as sa_teki[];
	for(int fa=0;fa<tekis.Length;fa++)
	{

		// Enemies with dead above zero are skipped. zakonum counts every living enemy, bosses
		// included.
		if(tekis[fa].chr.dead>0)continue;

		zakonum++;


		if(tekis[fa].enemytype=="nankyoku")
		{
			bossnum++;
		}

	}

	}

	// Update is called once per frame
	void Update () {

		uniquerun();
		chr.run();
		debug_momomoji();
	}

	void debug_momomoji()
	{
	debugstrings[0].text=chr.sct.ToString();
	// Cuts grd toward zero at two decimals. For example, 1.237 becomes 1.23, and -1.237 becomes
	// -1.23.
	debugstrings[1].text=(chr.grd-(chr.grd%0.01f)).ToString();
	debugstrings[2].text="zako="+zakonum.ToString();
	debugstrings[3].text="boss="+bossnum.ToString();
	}
}
