/*
 * Shows a hut or camp sprite on a map point, based on the modification level saved in PlayerPrefs
 * under the Storage key. A missing or zero level means hut. The state is static, so all CampPoint
 * instances share it.
 */
using UnityEngine;
using UnityEngine.UI;
public class CampPoint : MonoBehaviour
{
    [SerializeField]
    private Image CampPointPicture;
    /// <summary>
    /// CampSprites must hold at least two sprites: index 0 for the hut and index 1 for the camp.
    /// </summary>
    [SerializeField]
    private Sprite[] CampSprites;
    public enum States { Hut, Camp}
    private static States State;
    private void Awake()
    {
        GetStateFromSheduler();
        VerifyPicture();
    }
    public void GetStateFromSheduler()
    {
        if (PlayerPrefs.GetInt("ModificationLevel" + CampManager_.TypeForCampManager.Storage, 0) == 0)
        {
            State = States.Hut;
        }
        else State = States.Camp;
        VerifyPicture();
    }
    private void VerifyPicture()
    {
        switch (State)
        {
            case States.Hut:
                CampPointPicture.sprite = CampSprites[0];
                break;
            case States.Camp:
                CampPointPicture.sprite = CampSprites[1];
                break;
            default:
                CampPointPicture.sprite = CampSprites[0];
                break;
        }
        
    }
}
