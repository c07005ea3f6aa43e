/*
 * A persistent singleton that, every frame, reads three task-completion flags from PlayerPrefs and
 * passes a matching set of caps to PersonResources.SetResourceMaximum. The tiers climb from Wood
 * 10, Food 5 and Water 5 with no task done up to 200/100/100 with all three done. The two leaf
 * types get a cap of 0 until tasks 1 and 2 are both done.
 */
using UnityEngine;

//This class is set max resource count
public class MaximumsControllers : MonoBehaviour {
    //Singleton
    public static MaximumsControllers instance;

    //Singleton awake
    void Awake()
    {
        // The first instance survives scene loads. Any later copy, for example from reloading the
        // scene that holds it, is destroyed at once, so only one Update runs.
        if (instance == null)
        {
            instance = this;

            //Singleton as usual
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            //Singleton remove on destroy 
            DestroyImmediate(this.gameObject);
        }
    }

    //Check for changes with tasks
    void Update()
    {
        // Flags are compared as exact strings, and a missing key counts as "false". A combination
        // outside the four tiers, such as task 2 done without task 1, matches none of them, so no
        // caps are sent that frame.
        if (PlayerPrefs.GetString("task1completed", "false").Equals("false")
            && PlayerPrefs.GetString("task2completed", "false").Equals("false")
            && PlayerPrefs.GetString("task3completed", "false").Equals("false"))
        {
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Wood, 10);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Food, 5);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Water, 5);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafHeal, 0);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafPoison, 0);


        }
        if (PlayerPrefs.GetString("task1completed", "false").Equals("true")
            && PlayerPrefs.GetString("task2completed", "false").Equals("false")
            && PlayerPrefs.GetString("task3completed", "false").Equals("false"))
            {
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Wood, 50);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Food, 10);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Water, 10);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafHeal, 0);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafPoison, 0);
            }
        // With tasks 1 and 2 done, the leaf caps rise from 0 to 50.
        if (PlayerPrefs.GetString("task1completed", "false").Equals("true")
            && PlayerPrefs.GetString("task2completed", "false").Equals("true")
            && PlayerPrefs.GetString("task3completed", "false").Equals("false"))
        {
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Wood, 100);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Food, 50);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Water, 50);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafHeal, 50);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafPoison, 50);


        }
        // The four conditions are mutually exclusive, so at most one tier runs per frame.
        if (PlayerPrefs.GetString("task1completed", "false").Equals("true")
            && PlayerPrefs.GetString("task2completed", "false").Equals("true")
            && PlayerPrefs.GetString("task3completed", "false").Equals("true"))
        {
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Wood, 200);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Food, 100);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.Water, 100);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafHeal, 100);
            PersonResources.SetResourceMaximum(PersonResources.AvailibleResources.LeafPoison, 100);


        }
    }
}
