/*
 * While cicloCaras is set, every 20 frames this swaps its Image's sprite for a random entry 0 to 7
 * of US on CTRLJogo's CtrlVelha.
 */
using UnityEngine;
public class AnimarCaras : MonoBehaviour {
	GameObject CTRLJogo;
	public int ID;
	public bool cicloCaras;
	public bool PermiteArraste;
	private int f;
	void Start () {
		CTRLJogo = GameObject.Find ("CTRLJogo");
	}
	void Update () {		
		if (cicloCaras) {
			f++;
			if (f >= 20) {
				gameObject.GetComponent<UnityEngine.UI.Image> ().sprite = CTRLJogo.GetComponent<CtrlVelha> ().US [Random.Range (0, 8)];
				f = 0;
			}
		}
	}
}
