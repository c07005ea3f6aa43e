/*
 * The older camp screen's controller on the "CampData" object. It runs the older buildings' timers
 * (BuildingsState): Start loads them and adds the time spent away, Update adds each frame to the
 * buildings under construction, and leaving the screen or pausing the game saves them with the time of
 * leaving. textLevelUp is the build window (newBuildWindow) that a finished timer tells. UpdateBars
 * refreshes the stat bars; ShowScreenAccordingTaskStates shows the build panels that finished tasks
 * have opened (the first always, panel n once "CampControl.CanShowBuildPanel<n>" is 1).
 */
using UnityEngine;

public class CampControl : MonoBehaviour
{
    public GameObject textLevelUp;

    [SerializeField]
    private BarSheduler[] bars;
    [SerializeField]
    private GameObject[] buildPanels;

    void Start()
    {
        BuildingsState.LoadAllBuildingsParameters();
        BuildingsState.DeltaAsume();
        ShowScreenAccordingTaskStates();
    }

    void Update()
    {
        for (int i = 0; i < BuildingsState.BuildTimes.Length; i++)
            BuildingsState.AddSecond((BuildingsState.BuildingsTimeParameters)i);
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
            Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void OnDestroy()
    {
        Save();
    }

    void Save()
    {
        BuildingsState.SaveAllBuildingsParameters();
        BuildingsState.SaveOutDate();
    }

    public void UpdateBars()
    {
        foreach (BarSheduler bar in bars)
            bar.CurrentBarEnterInfo(bar.CurrentBar);
    }

    public void ShowScreenAccordingTaskStates()
    {
        for (int i = 0; i < buildPanels.Length; i++)
            buildPanels[i].SetActive(i == 0 || PlayerPrefs.GetInt("CampControl.CanShowBuildPanel" + (i + 1), 0) == 1);
    }
}
