/*
 * While vibrar is true, this bobs the object up and down around its start position, or swings it
 * about z when girar is set. Once vibrar is cleared, it puts the object back in its recorded pose.
 */
using UnityEngine;
public class Comemorar : MonoBehaviour {
	float Vel = 0.5f;
	float amp = 6f;
	float n = 0.1f;
	public bool vibrar;
	public bool girar;
	public bool ativar;
	Vector3 tmpPos;
	Vector3 posIni;
	Quaternion rotIni;
	Quaternion tmpRot;
	void Update () {
		if (vibrar == true) {
			// The first active frame only records the start pose and a random speed. With girar it
			// also tilts the object by -(15+Vel) degrees, for example -17.7 when Vel is 2.7.
			if (!ativar) {
				Vel = Random.Range (5f, 7f);
				tmpPos = posIni = transform.position;				
				rotIni = transform.rotation;
				if (girar) {
					Vel = Random.Range (2.5f, 3f);
					tmpRot = rotIni = transform.rotation;
					tmpRot.z = -(15f + Vel);
					transform.Rotate (0, 0, tmpRot.z);
				}
				ativar = true;
				return;
			} 
			if (ativar==true) {
				if (girar) {
					// Rotate is relative, so each frame adds Sin(Vel*n)*12 degrees to the current
					// angle. Pow(1f,n) is always 1.
					tmpRot.z = Mathf.Sin (Vel * n) * Mathf.Pow(1f,n)  * (amp * 2);
					transform.Rotate (0, 0, tmpRot.z);
					n += 0.1f;
				}else {
					tmpPos.y = Mathf.Sin (Vel * n) * Mathf.Pow(1f,n)  * amp + posIni.y;
					transform.position = tmpPos;
					n += 0.1f;
				}
			}
		}else if (!vibrar && ativar == true) {
			transform.position = posIni;
			transform.rotation = rotIni;
			ativar = false;
			girar = false;
			n = 0.1f;
		}
	}
}
