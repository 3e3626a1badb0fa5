using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public static class transformExt {
    //MOVIMENTO SUAVE DEVAGAR
    public static IEnumerator Mover(this Transform t, Vector3 atuar, float tempo){ 
        Vector3 difV = atuar - t.position;//difference vector between current and desired position
        // The whole distance, fraction included, is travelled over tempo.
        float difT = difV.magnitude;
        difV.Normalize();//normalize the position vectors for proper maths; ensure we are not applying transform magnitude to our movement
        float contarT = 0.0f;//timer variable, set to 0 to start.
        while (contarT < tempo){//run for as long as our timer is smaller than the time we have allotted for this
            // Each frame moves its share of the distance over tempo seconds; after the loop the
            // position is set exactly to the target.
            float atual = Time.deltaTime*difT / tempo;//calculate our smoothing
            t.position += difV * atual;//apply our calculated position addition, difV, multiplied by the smoothing
            contarT += Time.deltaTime;//update our timer variable
            yield return null;//return out of this loop and finish this frame
        }
        t.position = atuar;//slam the object to our desired position (just a safety in case we fly past it, or the calculations are not perfect)
    }
    public static IEnumerator MoverLocal(this Transform t, Vector3 atuar, float tempo){ 
        Vector3 difV = atuar - t.localPosition;
        float difT = difV.magnitude;
        difV.Normalize();
        float contarT = 0.0f;
        while (contarT < tempo){
            float atual = Time.deltaTime*difT / tempo;
            t.localPosition += difV * atual;
            contarT += Time.deltaTime;
            yield return null;
        }
        t.localPosition = atuar;
    }
    
    public static IEnumerator Escalonar(this Transform t, Vector3 atuar, float tempo){ 
        Vector3 difV = atuar - t.localScale;
        float difT = difV.magnitude;
        difV.Normalize();
        float contarT = 0.0f;
        while (contarT < tempo){
            float atual = Time.deltaTime*difT / tempo;
            t.localScale += difV * atual;
            contarT += Time.deltaTime;
            yield return null;
        }
        t.localScale = atuar;
    }
    public static GameObject Localizar(GameObject ObjMatriz, string objFilial)
    {
        Transform[] partes = ObjMatriz.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform cada in partes)
        {
            if (cada.name == objFilial)
            {
                return cada.gameObject;
            }
        }
        return null;
    }
}
