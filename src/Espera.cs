/*
 * Animates an Image by swapping its sprite to the next entry of img every limiteTempo seconds,
 * wrapping to the first after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class Espera : MonoBehaviour
{
    public Sprite[] img = new Sprite[16];
    public float limiteTempo = 0.1f;
    private float Tempo;
    private int n;

    // Update is called once per frame
    private void Update()
    {
        Tempo += Time.deltaTime;

        if (Tempo >= limiteTempo)
        {
            gameObject.GetComponent<Image>().sprite = img[n]; 
            n++;
            n %= img.Length;
            Tempo = 0;
        }

    }
}
