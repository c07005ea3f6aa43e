/*
 * Drives a restart button that reloads the current scene for EnterLocation.Cost energy. Start
 * labels the cost, and Update keeps the button enabled only while energy covers the cost and
 * health is above zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{
    [SerializeField]
    private GameObject TextRestart;
    [SerializeField]
    private GameObject BtnRestart;
    // Start is called before the first frame update
    void Start()
    {
        if(TextRestart != null)
            if(TextRestart.GetComponent<TextPic>() != null)
                TextRestart.GetComponent<TextPic>().text = EnterLocation.Cost.ToString() + " energy";
    }

    // Update is called once per frame
    void Update()
    {
        if (PersonState.GetEnergy() < EnterLocation.Cost || PersonState.GetHealth() <= 0)
            BtnRestart.GetComponent<UnityEngine.UI.Button>().interactable = false;
        else
            BtnRestart.GetComponent<UnityEngine.UI.Button>().interactable = true;
    }

    public void RestartBtn()
    {
        // The click repeats the energy check and also refuses during coma. With cost 5 and energy
        // 4, the button is disabled and nothing loads.
        if (PersonState.GetEnergy() < EnterLocation.Cost || ComaState.IsComa)
            BtnRestart.GetComponent<UnityEngine.UI.Button>().interactable = false;
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            PersonState.DecEnergy(EnterLocation.Cost);
        }
    }
}
