using UnityEngine;

public class ResourceDailyDisapear : MonoBehaviour
{
	// Start is called before the first frame update
	public GameObject dailyTask;
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		if(dailyTask == null)
		{
			dailyTask = GameObject.Find("DailyTasks");
		}
	}

	public void PostAnim()
	{
		dailyTask.GetComponent<dailyTasks>().currentTask = 0;
	}
}
