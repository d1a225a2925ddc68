/*
 * Controls the title and ending screens. On the title, a keyz of 1 after grd passes 0.5 loads
 * stage01. On the ending, the animators start staggered, godde's totals are shown and a staff roll
 * scrolls.
 */
using UnityEngine;

public class ys_title : MonoBehaviour
{
	ud_chara chr;
	public Transform staff;
	public bool ending;
	public Animator[] anim;
	public numberss[] numbers_score;
	void Start ()
	{
		chr=GetComponent<ud_chara>();
		if(ending){
			for(int i=0;i<anim.Length;i++){
				// Each animator starts 0.1 further into its start state than the one before.
				anim[i].Play("start",0,0.1f*i);
			}
		}
	}
	
	void Update ()
	{
		chr.run();
		if(!ending){
		if(chr.sct==0){
			if(chr.grd>0.5f && chr.godde.keyz==1){
		Application.LoadLevel ("stage01");
			}
		}
		}
		if(ending){
			numbers_score[0].allnum=chr.godde.score;
			// Total time is shown in hundredths, as on the stage display.
			numbers_score[1].allnum=(int)(chr.godde.entiretime*100);
			numbers_score[2].allnum=chr.godde.deathtime;
			
			if(chr.sct==0){
				if(chr.grd>5&&chr.godde.keyz==1){
					chr.movesct(10,0);
				}
				chr.movesct(10,25);
			}
			if(chr.sct==10){
				// The roll scrolls at 0.5 units/s, or 1.5 while keyz is positive, and stops once
				// staff is above 28.5.
				float probe=0.5f;
				if(chr.godde.keyz>0){
				probe=1.5f;
				}
				if(staff.position.y>28.5f){
					probe=0;
				}
				staff.Translate(Vector3.up*probe*Time.deltaTime);
			}
			
			
		}
	}
}
