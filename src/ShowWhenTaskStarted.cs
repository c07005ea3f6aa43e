/*
 * While enabled, rechecks every 0.1 seconds which task items to show. Each item stays hidden until
 * the current mission index reaches the position of its task in Tasks.CurrentMissionsList. After
 * episode one, four of the items are forced on.
 */
using UnityEngine;
using System.Collections;

public class ShowWhenTaskStarted: MonoBehaviour {

    int TaskIndex;
    [SerializeField]
    GameObject Axe;
    [SerializeField]
    GameObject Torch;
    [SerializeField]
    GameObject Lance;
    [SerializeField]
    GameObject FruitDrink;

    [SerializeField]
    GameObject FriedFish;
    [SerializeField]
    GameObject FriedMeat;
    [SerializeField]
    GameObject Loop;
    [SerializeField]
    GameObject Harpoon;
    
    void OnEnable()
    {
        StartCoroutine(Check());
    }
    IEnumerator Check()
    {
            
        while (true) {
              
            // Because the wait comes first, the first check runs 0.1 seconds after enabling.
            yield return new WaitForSeconds(0.1f);
            CheckItem("Tasks.Name.7", Axe);
            CheckItem ("Tasks.Name.14", Torch);
            CheckItem ("Tasks.Name.14", Lance);
            CheckItem ("Tasks.Name.13", FruitDrink);

            CheckItem("Tasks.Name.2.2", Harpoon);
            CheckItem("Tasks.Name.2.3", FriedFish);
            CheckItem("Tasks.Name.2.5", Loop);
            CheckItem("Tasks.Name.2.6", FriedMeat);
        }
    }

    void CheckItem(string Task,GameObject Obj)
    {
        // A name that is not found keeps this length as its index, so its item stays hidden unless
        // CurrentMission is at least that length.
        TaskIndex = Tasks.CurrentMissionsList.Length;
        if (Obj != null)
        {
	        for (int i = 0; i < Tasks.CurrentMissionsList.Length; i++)
	        {

	            if (Tasks.CurrentMissionsList [i].Name.Equals (Task)) {
						TaskIndex = i;
						break;
					}
	        }
	        if (Tasks.CurrentMission < TaskIndex)
	            Obj.SetActive (false);
	        else
	            Obj.SetActive (true);
        }
        // Runs on every call even when Obj is null, so these four objects must be assigned.
        if (Tasks.CurrentEpisode > 1)
        {
            Axe.SetActive(true);
            Torch.SetActive(true);
            Lance.SetActive(true);
            FruitDrink.SetActive(true);
        }
    }
    
}
