using UnityEngine;
using UnityEngine.UI;

public class EncerrarApp : MonoBehaviour
{
    private Button bt_sair;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a Button on the same GameObject.
        bt_sair = transform.GetComponent<Button>();
        bt_sair.onClick.AddListener(SairApp);
    }

    public void SairApp () {
    	print ("Saindo");
        // Ignored in the Unity editor and on some platforms.
        Application.Quit();
    }
}
