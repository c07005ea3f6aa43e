/*
 * Shows an active or inactive sprite on a map point, following
 * EventLocationSheduler.EventAvailible. The state is static and shared by all EventPoint
 * instances, and calling GetStateFromSheduler again refreshes the picture.
 */
using UnityEngine;
using UnityEngine.UI;
public class EventPoint : MonoBehaviour
{
    [SerializeField]
    private Image EventPointPicture;
    /// <summary>
    /// EventSprites needs at least two entries: index 0 for active and index 1 for inactive.
    /// </summary>
    [SerializeField]
    private Sprite[] EventSprites;
    public enum States { Active ,NotActive};
    private static States State;
    private void Awake()
    {
        GetStateFromSheduler();
        VerifyPicture();
    }
    public void GetStateFromSheduler()
    {
        if (EventLocationSheduler.EventAvailible)
            State = States.Active;
        else State = States.NotActive;
        VerifyPicture();
    }
    private void VerifyPicture()
    {
        switch (State)
        {
            case States.Active:
                EventPointPicture.sprite = EventSprites[0];
                break;
            case States.NotActive:
                EventPointPicture.sprite = EventSprites[1];
                break;
            default:
                EventPointPicture.sprite = EventSprites[0];
                break;
        }

    }
}
