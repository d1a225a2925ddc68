using UnityEngine;

/// <summary>
/// A shot, or any attack box: moves along its local x at spd, and on a trigger contact with a
/// character whose muteki is over it lowers that character's life by power and reports the hit. A
/// shot with a deathtime is then gone; a box whose deathtime is 0 or less stays and hits again on
/// each new contact. With tochu_blast set it bursts on reaching tochu_blast_pos.
/// </summary>
public class ud_bullet : MonoBehaviour {
	public float spd = 10;
	public float power = 10;
	//ダメージの名前、ud_chara.damaged_nowに入る
	public string damagename = "bullet";
	public float tenmetsu = 0.1f;
	//0以下なら消えない
	public float deathtime;

	public bool tochu_blast;
	public Vector3 tochu_blast_pos;
	bool atatta;

	void Start () {
		if (deathtime > 0) {
			Destroy(gameObject, deathtime);
		}
	}

	void Update () {
		float susumu = spd * Time.deltaTime;
		if (tochu_blast) {
			// The distance left along the shot's own direction; once it is within this step the
			// shot stops at the point and bursts.
			Vector3 aida = tochu_blast_pos - transform.position;
			Vector3 muki = transform.right;
			if (aida.x * muki.x + aida.y * muki.y <= susumu) {
				transform.position = tochu_blast_pos;
				Destroy(gameObject);
				return;
			}
		}
		transform.Translate(susumu, 0, 0);
	}

	void OnTriggerEnter (Collider aite) {
		if (atatta) {
			return;
		}
		// The character is on the touched box or one of its parents.
		ud_chara chr = null;
		for (Transform t = aite.transform; t != null && chr == null; t = t.parent) {
			chr = t.GetComponent<ud_chara>();
		}
		if (chr == null || chr.muteki > 0) {
			return;
		}
		chr.life -= power;
		chr.damaged_now = damagename;
		chr.damaged_tenmetsu = tenmetsu;
		chr.attackeddir = transform.right;
		chr.attackedrol = transform.rotation.eulerAngles;
		if (deathtime > 0) {
			atatta = true;
			Destroy(gameObject);
		}
	}
}
