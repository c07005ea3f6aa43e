using UnityEngine;
using UnityEngine.UI;

public class LanguageButton : MonoBehaviour
{
    public GameObject text;
    // Start is called before the first frame update
    void Start()
    {
        Localizator.Init();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
