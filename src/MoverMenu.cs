/*
 * Slides a left and a right panel in opposite directions by 10 units per frame to open or close a
 * side menu, reporting the state through CTRLGeral.MENU_ABERTO. A slide starts from
 * btMostrarPainel, from CTRLGeral.AUTO_OCULTAR_MENU, or from a pointer release on this object; the
 * other pointer and drag handlers only log. Start triggers an opening slide.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoverMenu : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	// Enable the inspector options
	public GameObject PainelEsquerda, PainelDireita;
	private RectTransform PainelEsquerdaRect, PainelDireitaRect;
	private Vector3 posPainelESQ_INI, posPainelDTA_INI;

	/// <summary>
	/// Tracked x positions written to the panels each frame; the limits mark where the slides stop.
	/// </summary>
	private float posPainelESQ_x, posPainelDTA_x, posPainelLimiteESQ_x, posPainelLimiteDTA_x;
	/// <summary>
	/// painelsaiu true means the panels are out of view, so the next slide opens them; moverPainel
	/// is true while a slide runs.
	/// </summary>
	private bool painelsaiu, moverPainel;
	public Button btMostrarPainel;

	public void OnBeginDrag(PointerEventData eventData)
	{
		Debug.Log("Arraste - Início");
	}

	public void OnDrag(PointerEventData eventData)
	{
		Debug.Log("Arraste");
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		Debug.Log("Arraste - Fim");
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Debug.Log("Clicado: " + eventData.pointerCurrentRaycast.gameObject.name);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		Debug.Log("Mouse Down: " + eventData.pointerCurrentRaycast.gameObject.name);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		Debug.Log("Mouse Enter");
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Debug.Log("Mouse Exit");
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// Any pointer release here starts a slide just like the button.
		moverPainel = true;

		Debug.Log("Mouse Up");
	}

	void Start()
	{
		//centraliza Painel Esquerda
		PainelEsquerdaRect = PainelEsquerda.GetComponent<RectTransform>();
		posPainelESQ_INI = PainelEsquerdaRect.anchoredPosition;
		posPainelLimiteESQ_x = -220f;
		PainelEsquerdaRect.anchoredPosition = new Vector2(0, posPainelESQ_INI.y);
		// Tracking starts at the closed x of -220, so the first slide frame sets the panel to -210
		// whatever position was just assigned.
		posPainelESQ_x = -220f;

		//centralizo Pannel Direita
		PainelDireitaRect = PainelDireita.GetComponent<RectTransform>();
		posPainelDTA_INI = PainelDireitaRect.anchoredPosition;
		posPainelLimiteDTA_x = posPainelDTA_INI.x + 220;
		PainelDireitaRect.anchoredPosition = new Vector2(-25, posPainelDTA_INI.y);
		posPainelDTA_x = -25;

		// With painelsaiu true, the slide started next opens the panels.
		painelsaiu = true;
		MostraOcultaPainelCTRL();
		btMostrarPainel.gameObject.SetActive(true);

		btMostrarPainel.onClick.AddListener(MostraOcultaPainelCTRL);
	}

	// Update is called once per frame
	void Update()
	{
		if (CTRLGeral.AUTO_OCULTAR_MENU)
		{
			CTRLGeral.AUTO_OCULTAR_MENU = false;
			MostraOcultaPainelCTRL();
		}

		// Opening: left moves right, right moves left, until the left panel reaches its starting
		// x; from -220 to 0 that takes 22 frames.
		if (painelsaiu && moverPainel)
		{
			posPainelESQ_x += 10f;
			posPainelDTA_x -= 10f;
			PainelEsquerdaRect.anchoredPosition = new Vector3(posPainelESQ_x, posPainelESQ_INI.y, posPainelESQ_INI.z);
			PainelDireitaRect.anchoredPosition = new Vector3(posPainelDTA_x, posPainelDTA_INI.y, posPainelDTA_INI.z);
			if (PainelEsquerdaRect.anchoredPosition.x >= posPainelESQ_INI.x)
			{
				painelsaiu = false;
				moverPainel = false;
				CTRLGeral.MENU_ABERTO = true;
			}
		}
		else if (!painelsaiu && moverPainel)
		{
			// Closing mirrors the opening and stops once the left panel is at or past -220.
			posPainelESQ_x -= 10f;
			posPainelDTA_x += 10f;
			PainelEsquerdaRect.anchoredPosition = new Vector3(posPainelESQ_x, posPainelESQ_INI.y, posPainelESQ_INI.z);
			PainelDireitaRect.anchoredPosition = new Vector3(posPainelDTA_x, posPainelDTA_INI.y, posPainelDTA_INI.z);
			if (PainelEsquerdaRect.anchoredPosition.x <= posPainelLimiteESQ_x)
			{
				painelsaiu = true;
				moverPainel = false;
				CTRLGeral.MENU_ABERTO = false;
			}
		}
	}

	void MostraOcultaPainelCTRL()
	{
		// Only starts motion; the direction comes from painelsaiu, so successive calls alternate
		// open and close, and a call during a slide changes nothing.
		moverPainel = true;
	}
}
