/*
 * On Start, shows or hides this object by the state of the current mission, but only if that
 * mission is named by task.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeactiveBuilding : MonoBehaviour {

	public string task;


	public void Start()
	{
		DeactivateBuildingWithCondition (task);
	}


	public void DeactivateBuildingWithCondition (string task) {

		// Any other mission leaves the active state untouched.
		if (Tasks.CurrentMissionsList [Tasks.CurrentMission].Name.Equals(task)) { 
			if (Tasks.CurrentMissionsList [Tasks.CurrentMission].MissionInProcess)
				gameObject.SetActive (true);
			else if (Tasks.CurrentMissionsList [Tasks.CurrentMission].MissionComplete )
				gameObject.SetActive (true);
			else
				gameObject.SetActive (false);
				
		}

		
	}

}
