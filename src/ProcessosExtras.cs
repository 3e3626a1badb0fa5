/*
 * Gathers static helpers for other scripts: an iTween scale call, an overlap test for two
 * RectTransforms, an in-place array shuffle, a point on a horizontal circle, and a search for a
 * descendant by name.
 */
using UnityEngine;
public static class ProcessosExtras
{
    #region iTweenEspecial
    public static void Escalonar(GameObject obj, Vector3 escala, float vel)
    {
        iTween.ScaleTo(obj, iTween.Hash("scale", escala, "time", vel));
    }
    #endregion
    #region componentesPrefab1
    public static bool rectSobreposto(this RectTransform rectTrans1, RectTransform rectTrans2)
    {
        // Each rect takes the local position as its corner and the rect size, ignoring pivot, so
        // the test only compares transforms under the same parent.
        Rect r1 = new Rect(rectTrans1.localPosition.x, rectTrans1.localPosition.y, rectTrans1.rect.width, rectTrans1.rect.height);
        Rect r2 = new Rect(rectTrans2.localPosition.x, rectTrans2.localPosition.y, rectTrans2.rect.width, rectTrans2.rect.height);
        return r1.Overlaps(r2);
    }
    #endregion

    #region matrizAleatoria
    public static int[] Embaralhe(int[] Nums)
    {
        // Walks from the end, swapping each slot with one picked from itself onward (the integer
        // Random.Range excludes its upper bound); the passed array is changed and also returned.
        for (int i = Nums.Length - 1; i >= 0; i--)
        {
            int alea = Random.Range(i, Nums.Length);
            int temp = Nums[alea];
            Nums[alea] = Nums[i];
            Nums[i] = temp;
        }
        return Nums;
    }
    #endregion

    #region DistribuiObjetos
    public static Vector3 Distribuir(Vector3 Centro, float Raio, float angulo)
    {
        Vector3 pos;

        // Angle in degrees on the XZ plane: 0 gives Centro plus Raio on z, 90 gives Centro plus
        // Raio on x.
        pos.x = Centro.x + Raio * Mathf.Sin(angulo * Mathf.Deg2Rad);
        pos.y = Centro.y;
        pos.z = Centro.z + Raio * Mathf.Cos(angulo * Mathf.Deg2Rad);

        return pos;
    }
    #endregion  
    #region procuraObj
    public static GameObject Localizar(GameObject ObjMatriz, string objFilial)
    {
        // Includes inactive objects and the root itself; the first name match wins, and null is
        // returned when none matches.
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
    #endregion
}
