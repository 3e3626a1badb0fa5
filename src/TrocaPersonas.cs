/*
 * Cycles an Image through the Personagem sprites with fades. Each time the timer reaches its
 * limit, visibility flips and a coroutine either fades the image out, or swaps in the next sprite,
 * resizes it from Hor and Ver, and fades it in. The hidden phase lasts 1 s and the visible phase
 * lasts the original limiteTempo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrocaPersonas : MonoBehaviour {
    private GameObject QdUni;
    private Image Imagem;
    private bool Sumir;
    private float LT;
    private float Tempo;
    public Sprite[] Personagem = new Sprite[4];
    /// <summary>
    /// Width and height for each sprite index; n stays below Personagem.Length, so Personagem must
    /// not hold more than 8 sprites.
    /// </summary>
    private float[] Hor = { 397, 318, 499, 299, 404, 293, 270, 419 };
    private float[] Ver = { 442, 290, 393, 447, 459, 344, 345, 429 };
    public float limiteTempo = 1f;
    private int n;

    void Start() {
        LT = limiteTempo;
        QdUni = this.transform.gameObject;
        Imagem = QdUni.GetComponent<Image>();
        Imagem.sprite = Personagem[0];
    }
    void Update() {
        Tempo += Time.deltaTime;

        if(Tempo >= limiteTempo) {
            Sumir = !Sumir;
            Tempo = 0;
            // With limiteTempo 3, the sprite shows for 3 s and then fades out. After 1 s hidden,
            // the next sprite fades in.
            limiteTempo = (Sumir) ? 1f : LT;
            StartCoroutine(FadeImagem(Sumir));
        }
    }
    IEnumerator FadeImagem(bool fadeTipo) {
        float i;
        if(fadeTipo) {
            // Alpha changes by about 1 per second, so a fade lasts about as long as the 1 s hidden
            // phase.
            for(i = 1; i >= 0; i -= 1*Time.deltaTime) {
                Imagem.color = new Color(1, 1, 1, i);
                yield return null;
            }
        } else {
            n++;
            // With 4 sprites, n cycles 1, 2, 3, 0; Start shows sprite 0 first.
            n %= Personagem.Length;
            Imagem.sprite = Personagem[n];
            RectTransform objRect = Imagem.GetComponent<RectTransform>();
            objRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Hor[n]);
            objRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Ver[n]);

            for(i = 0; i <= 1; i += 1*Time.deltaTime) {
                Imagem.color = new Color(1, 1, 1, i);
                yield return null;
            }
        }        
    }
}
