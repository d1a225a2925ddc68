/*
 * Holds game-wide state and per-frame input for the other scripts. Awake keeps the object across
 * scene loads and removes any later copy. Each Update refreshes the screen size, turns axes and
 * buttons into frame counters and an eight-way lever angle, reads the mouse as screen fractions,
 * and sets kasanari_pushvec on overlapping ud_chara objects, which their movement adds in.
 * getscore adds points and grants extra lives.
 */
using UnityEngine;


	public class ud_god : MonoBehaviour
	{
		

		public int itemcnt;
		public bool imborn; //すでに生まれたかどうか
	
	
		public int deathtime;
		public int score;
		public float entiretime; 
		public float stagetime;
		public int extendmade = 300000;
		public int nextextend_first = 300000;
		public int nextextend_second = 500000;
		
		public int zanki = 2;
		
		public int bomb;
		
		public int jikitype;
		
		
		public int keyright;
		public int keyup;
		public int keyz;
		public int keyx;
		public int keyc;
		public int keyv;
		public int keyb;
		
		public int[] keyznum;
	
		public string[] keyzstr;
		public string[] keyzstr_sec;
		public Vector3 leverdir;
		public float leverdir_float;
		
		public bool joy_disable;
		
		public float sevol = 1;
		public float voicevol = 1;
		public float bgmvol = 1;

		public Vector3 mouseposition;
		public Vector3 mouseposition_hosei;
	
	
		public Vector3 mouseposition_percent;
		public Vector3 mouseposition_percent_oneone;
		public Vector3 mouseposition_zeroz;
		public int invert_x = 1;
		public int invert_y = 1;
			
		public string keyz_st;
		public int nowtekicnt;
		public Vector3 gamensize = new Vector3(1280, 720 , 0);
		
		
		void Awake()
		{
			DontDestroyOnLoad(gameObject);	//表示されないオブジェクトをDontDestoryに入れる
			dedupli();
			getgamensiz();
			
			extendmade = nextextend_first;
		
		}




		//同じゲームオブジェがいたら自分が死ぬ
		void dedupli()
		{
			GameObject[] dog = GameObject.FindGameObjectsWithTag("god");
			bool HI = false;
					
			for (int i = 0; i < dog.Length; i++)
			{
				// This object is among those found, but its own imborn is still false, so only an
				// instance that already set imborn causes the destroy.
				if (dog[i].GetComponent<ud_god>().imborn)
				{
					HI = true;
				}
			}
			
			if (HI)
			{
				Destroy(gameObject);
			}else{
				imborn = true;
			}
		}





		public void getinput()
		{          
			
			//左右

           	float jH = 0;
			float jV = 0;
			
			
			
			if(joy_disable == false)
			{
	            // Keyboard and joystick axes are summed, the joystick ones multiplied by invert_x
	            // or invert_y.
	            jH = Input.GetAxisRaw("Horizontal") + Input.GetAxisRaw("Horizontal_joy") * invert_x; //十字の左右
	            jV = Input.GetAxisRaw("Vertical") + Input.GetAxisRaw("Vertical_joy") * invert_y; //十字の上下
			}

			if(joy_disable == true)
			{
	
	            jH = Input.GetAxisRaw("Horizontal");
				jV = Input.GetAxisRaw("Vertical");
			}
			// keyright counts frames held right as positive and left as negative, restarting from
			// zero when the direction flips and dropping to zero on release; keyup works the same
			// vertically.
			if(jH > 0)
			{
				if (keyright < 0)
				{
					keyright = 0;
				}
				keyright++;
			}
			if(jH < 0)
			{
				if (keyright > 0)
				{
					keyright = 0;
				}
				keyright--;
			}
			if(jH == 0)
			{
				keyright = 0;
			}	

			
			if(jV > 0)
			{
				if (keyup < 0)
				{
					keyup = 0;
				}
				keyup++;
			}
			if(jV < 0)
			{
				if (keyup > 0)
				{
					keyup = 0;
				}
				keyup--;
			}
			if(jV == 0)
			{
				keyup = 0;
			}
			
			
			
			int k = 0;
			
			
			// Each of keyz, keyx, keyc, keyv and keyb counts frames held on button "Fire" plus
			// keyznum[k] or either key name at index k, so all three arrays need five entries; 1
			// marks the press frame and release resets to 0.
			if (Input.GetButton("Fire" + keyznum[k].ToString() ) || Input.GetKey(keyzstr[k]) || Input.GetKey(keyzstr_sec[k]))
			{
				keyz++;
			}
			if (!Input.GetButton("Fire" + keyznum[k].ToString() ) && !Input.GetKey(keyzstr[k]) && !Input.GetKey(keyzstr_sec[k]))
			{
				keyz = 0;
			}



			k = 1;
			
			if (Input.GetButton("Fire" + keyznum[k].ToString() ) || Input.GetKey(keyzstr[k])  || Input.GetKey(keyzstr_sec[k]))
			{
				keyx++;
			}
			if (!Input.GetButton("Fire" + keyznum[k].ToString() ) && !Input.GetKey(keyzstr[k])  && !Input.GetKey(keyzstr_sec[k]))
			{
				keyx = 0;
			}



			k =2;

			if (Input.GetButton("Fire" + keyznum[k].ToString() ) || Input.GetKey(keyzstr[k])  || Input.GetKey(keyzstr_sec[k]))
			{
				keyc++;
			}
			if (!Input.GetButton("Fire" + keyznum[k].ToString() ) && !Input.GetKey(keyzstr[k])  && !Input.GetKey(keyzstr_sec[k]))
			{
				keyc = 0;
			}
			
			
			k =3;

			if (Input.GetButton("Fire" + keyznum[k].ToString() ) || Input.GetKey(keyzstr[k])  || Input.GetKey(keyzstr_sec[k]))
			{
				keyv++;
			}
			if (!Input.GetButton("Fire" + keyznum[k].ToString() ) && !Input.GetKey(keyzstr[k])  && !Input.GetKey(keyzstr_sec[k]))
			{
				keyv = 0;
			}
			
			
			k =4;

			if (Input.GetButton("Fire" + keyznum[k].ToString() ) || Input.GetKey(keyzstr[k])  || Input.GetKey(keyzstr_sec[k]))
			{
				keyb++;
			}
			if (!Input.GetButton("Fire" + keyznum[k].ToString() ) && !Input.GetKey(keyzstr[k])  && !Input.GetKey(keyzstr_sec[k]))
			{
				keyb = 0;
			}
			
			
			leverdir = new Vector3(jH, jV , 0).normalized;
			
			Vector2 leverdir2 = new Vector2 (jH, jV);
			
			// Snaps to 0, 45, 90, 135, 180, -135, 270 and -45 for right, up-right, up, up-left,
			// left, down-left, down and down-right; with no input the last value stays.
			if (leverdir.x > 0)
			{
				leverdir_float = 0;
				if (leverdir.y > 0)
				{
					leverdir_float = 45;
				}
				if (leverdir.y < 0)
				{
					leverdir_float = -45;
				}
			}
			
			if (leverdir.x < 0)
			{
				leverdir_float = 180;
				if (leverdir.y > 0)
				{
					leverdir_float = 135;
				}
				if (leverdir.y < 0)
				{
					leverdir_float = -135;
				}
			}
			
			if (leverdir.x == 0)
			{
				if (leverdir.y > 0)
				{
					leverdir_float = 90;
				}
				if (leverdir.y < 0)
				{
					leverdir_float = 270;
				}
			}
			
			
			
			
			
			
		}
		
		void getmouse()
		{
			mouseposition= Input.mousePosition;
			mouseposition.z = 0;
			
			
			mouseposition_percent.x = mouseposition.x / Screen.width;
			mouseposition_percent.y = mouseposition.y / Screen.height;
			
			// Maps 0 to 1 fractions onto -1 to 1 around the center; x 960 on a 1280 wide screen
			// gives 0.75, then 0.5.
			mouseposition_percent_oneone = (mouseposition_percent - new Vector3(0.5f, 0.5f, 0)) * 2;
			
		}
		
		
		void getgamensiz()
		{
			
			Vector3 HI = new Vector3 (Camera.main.pixelWidth ,Camera.main.pixelHeight, 0);
			
			gamensize = HI;
		}

		void run()
		{
		
		}



		void Update ()
		{
			
			getgamensiz();
			
			getinput();
			
			getmouse();
			
			kasanari_yoke2();
			
			
		}
		
		
	

	void kasanari_yoke ()
		{

				ud_chara[] kasanari = FindObjectsOfType(typeof(ud_chara)) as ud_chara[] ;
				
				nowtekicnt = 0;

				for (int i = 0; i < kasanari.Length ; i++)
				{
					if ( kasanari[i].kasanari_pushed == false)
					{
						continue;
					}						
					nowtekicnt ++;
					kasanari[i].kasanari_pushvec = Vector3.zero;	

				}

				
				for (int i = 0; i < kasanari.Length ; i++)
				{
					if (kasanari[i].kasanari_pushed == false)
					{
						continue;
					}
					
					for (int j = kasanari.Length - 1; j > 1 ; j--)
					{
						
						if (i == j)
						{
							continue;
						}
					
					//強さ比べ～
						if (kasanari[j].kasanari_pushed == false)
						{
							continue;
						}
							

						
						Vector3 po = kasanari[j].transform.position - kasanari[i].transform.position;
						float nano = po.magnitude;
						
						float aohe = kasanari[i].kasanari_length + kasanari[j].kasanari_length;
							
						if (nano < aohe && kasanari[j].kasanari_strengs <= kasanari[i].kasanari_strengs )
						{
						 kasanari[j].kasanari_pushvec += po.normalized * 12;
	
						}
						
					}
				}
				
		}
		
		
		public bool getscore(int sco)
		{
			bool HI = false;
			
			score += sco;
			
			
			// extendmade counts down to the next life. With 300000 left, sco 310000 leaves -10000,
			// adds one zanki and sets 500000 - 10000 = 490000; at most one life per call, later
			// extends all use nextextend_second, and true is returned when a life was added.
			int hukusanho = extendmade - sco;
			
			extendmade -= sco;
			
			if (hukusanho <= 0)
			{
				HI = true;
				zanki ++;
				extendmade = nextextend_second;
				extendmade += hukusanho;
			}
			
			
			return HI;
		}
		
		
		
	void kasanari_yoke2 ()
		{

				ud_chara[] kasanari = FindObjectsOfType(typeof(ud_chara)) as ud_chara[] ;
				
				nowtekicnt = 0;

				// Clears each pushable character's push first and counts them in nowtekicnt, so
				// pushes do not pile up across frames.
				for (int i = 0; i < kasanari.Length ; i++)
				{
					if ( kasanari[i].kasanari_pushed == false)
					{
						continue;
					}						
					nowtekicnt ++;
					kasanari[i].kasanari_pushvec = Vector3.zero;	
	
				}

				
				for (int i = 0; i < kasanari.Length ; i++)
				{
					if (kasanari[i].kasanari_pushed == false)
					{
						continue;
					}
					
					for (int j = 0; j < kasanari.Length ; j++)
					{
						
						if (i == j)
						{
							continue;
						}
					
					//強さ比べ～
						if (kasanari[j].kasanari_pushed == false)
						{
							continue;
						}

						// Characters with sct above 5000 neither push nor get pushed.
						if(kasanari[i].sct > 5000)
						{
							continue;
						}
						
						if(kasanari[j].sct > 5000)
						{
							continue;
						}
							
						
						Vector3 po = kasanari[j].transform.position - kasanari[i].transform.position;
						float nano = po.magnitude;
						
						float aohe = kasanari[i].kasanari_length + kasanari[j].kasanari_length;

						// Overlap uses the full distance, but j is pushed away from i along x only
						// at 12 units per second, and only when j's strength is not above i's;
						// equal strengths push each other, and a pair at the same x gets no push.
						po.z = 0;
						po.y = 0;
						
						if (nano < aohe && kasanari[j].kasanari_strengs <= kasanari[i].kasanari_strengs )
						{
						 kasanari[j].kasanari_pushvec += po.normalized * 12;
	
						}
						
					}
				}
				
		}
		
		
	}
