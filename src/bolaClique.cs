using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards a click on this object to the MemorizeCores component on a parent, passing the object's
/// name.
/// </summary>
public class bolaClique : EventTrigger
{
    //cria uma referência a ser preenchida
    private MemorizeCores acesso;
    /// <summary>
    /// Adds a PointerClick entry at runtime so no inspector setup is needed.
    /// </summary>
    private void Start()
    {
        //adiciona um componente de trigger ao objeto
        gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();

        //cria uma referencia ao evento de clique (click do tipo trigger)
        UnityEngine.EventSystems.EventTrigger trigger = gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>();

        //cria o tipo de entrada para o tipo de evento desejado
        UnityEngine.EventSystems.EventTrigger.Entry entradaPointerUp = new UnityEngine.EventSystems.EventTrigger.Entry();

        //informa a tipo de evento (sequencia do inspector iniciando em 0)
        entradaPointerUp.eventID = EventTriggerType.PointerClick;

        //cria a chamada do evento 
        entradaPointerUp.callback = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();

        //cria a referência que fara a chamada da função desejada
        UnityEngine.Events.UnityAction<BaseEventData> retornoPointerUp = new UnityEngine.Events.UnityAction<BaseEventData>(Clicado);

        //Adiciona o retorno do evento
        entradaPointerUp.callback.AddListener(retornoPointerUp);

        //trigge que faz o controle das entradas de ponteiro
        trigger.triggers.Add(entradaPointerUp);

        //faz o acesso ao script que controla o comportamento dos objetos com ponteiro (PAI)
        acesso = gameObject.GetComponentInParent<MemorizeCores>();
    }

    #region EventoPorTrigger
    //função que fara a chamada.
    //Na função deve ser usados parâmetros do tipo BaseEventData em sua chamada
    public void Clicado(BaseEventData baseEvent)
    {
        //chama a função que esta no script do componente PAI
        acesso.Clicado(name);
    }
    #endregion

}
