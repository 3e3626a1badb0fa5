/*
 * While agitar is true, this bobs a UI element vertically around its anchored start position, or
 * swings it about z when girar is set. Unlike Comemorar, it never restores the start pose.
 */
using UnityEngine;
public class Vibrar : MonoBehaviour {
   float Vel = 0.5f;
	float amp = 6f;
	float n = 0.1f;
	public bool agitar;
	public bool girar;
	public bool ativar;
	Vector2 tmpPos;
	public Vector2 posIni;
	Quaternion rotIni;
	Quaternion tmpRot;
	void Update () {
		if (agitar == true) {
			if (!ativar) {
				Vel = Random.Range (5f, 7f);
				tmpPos = posIni = gameObject.transform.GetComponent<RectTransform>().anchoredPosition;				
				if (girar) {
					Vel = Random.Range (2.5f, 3f);
					tmpRot = rotIni = transform.rotation;
					tmpRot.z -= (15f + Vel);
					transform.Rotate (tmpRot.x, tmpRot.y, tmpRot.z);
				}
				ativar = true;
				return;
			} 
			if (ativar==true) {
				if (girar) {
					tmpRot.z = Mathf.Sin (Vel * n) * Mathf.Pow(1f,n)  * (amp * 2);
					transform.Rotate (tmpRot.x, tmpRot.y, tmpRot.z);
					n += 0.1f;
				}else {
					// Height follows sin(Vel*n)*6 above posIni.y, and n grows by 0.1 per frame.
					// For Vel 6, one full cycle takes about 10.5 frames.
					tmpPos.y = Mathf.Sin (Vel * n) * Mathf.Pow(1f,n)  * amp + posIni.y;
					gameObject.transform.GetComponent<RectTransform>().anchoredPosition = tmpPos;
					n += 0.1f;
				}
			}
		}
	}
}
