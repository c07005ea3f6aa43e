/*
 * Tracks construction progress for each BuildingsTimeParameters slot in three parallel static
 * arrays (elapsed seconds, an in-progress flag and a finished flag), all indexed by the enum's
 * integer value and kept in PlayerPrefs as a float and two "true"/"false" strings.
 * LoadAllBuildingsParameters has to run before the timers are used, because the arrays start at
 * zero and false. Time arrives three ways: AddSecond once per frame, AddTime as a lump, and
 * DeltaAsume for the gap since SaveOutDate stored a NISTTime date. When elapsed time reaches the
 * matching BuildTimes target, the slot switches from building to finished, and the camp window or
 * PlayerPrefs flags record it.
 */
using UnityEngine;

//Class for saving state of buildings
public static class BuildingsState  {

    //Flag for remembering finished build
    public static bool RememberBuild;

    //TIME PARAMETERS
    //It's basic state for save data
    public static float[] BuildTimes = new float[4] {60f, 600f, 900f, 1200f};

    //This is current build times
    static float[] _BuildTimes = new float[System.Enum.GetNames(typeof(BuildingsTimeParameters)).Length];
    //This is state of buildings ( in progress or not )
    static bool[] _isBuilding = new bool[System.Enum.GetNames(typeof(BuildingsTimeParameters)).Length];
    //Thia is state of buildings ( finished or not )
    static bool[] _isFinish = new bool[System.Enum.GetNames(typeof(BuildingsTimeParameters)).Length];

    //We reset all parameters if we can't find something in save. It's first run game or changes bi democratic rights of users
    public static void ClearAllBuildingsParameters()
    {
        // Writes defaults straight to PlayerPrefs without touching the in-memory arrays, so
        // LoadAllBuildingsParameters must follow for the reset to reach them. Keys are a prefix
        // plus the enum name, such as "BuildingsTimeParameters._BuildTimesHut".
        for (var i = 0; i < System.Enum.GetNames(typeof(BuildingsTimeParameters)).Length; i++)
        {
            //Zero for all
            PlayerPrefs.SetFloat("BuildingsTimeParameters._BuildTimes" + ((BuildingsTimeParameters)i).ToString(), 0);
            //False type is accepted upstanding
            PlayerPrefs.SetString("BuildingsTimeParameters._isBuilding" + ((BuildingsTimeParameters)i).ToString(), "false");
            //False type is accepted upstanding
            PlayerPrefs.SetString("BuildingsTimeParameters._isFinish" + ((BuildingsTimeParameters)i).ToString(), "false");
        }
    }
    //We save all parameters
    public static void SaveAllBuildingsParameters()
    {
        // Uses exactly the keys LoadAllBuildingsParameters reads, and writes the flags as the
        // strings "true" and "false" because PlayerPrefs has no bool type.
        for (var i = 0; i < System.Enum.GetNames(typeof(BuildingsTimeParameters)).Length; i++)
        {
            //Saving actual state
            PlayerPrefs.SetFloat("BuildingsTimeParameters._BuildTimes" + ((BuildingsTimeParameters)i).ToString(), _BuildTimes[i]);
            //Bool parametr for editing types in PlayerPrefs
            if (_isBuilding[i])
                PlayerPrefs.SetString("BuildingsTimeParameters._isBuilding" + ((BuildingsTimeParameters)i).ToString(), "true");
            //Bool parametr for editing types in PlayerPrefs
            else
                PlayerPrefs.SetString("BuildingsTimeParameters._isBuilding" + ((BuildingsTimeParameters)i).ToString(), "false");
            //Bool parametr for editing types in PlayerPrefs
            if (_isFinish[i])
                PlayerPrefs.SetString("BuildingsTimeParameters._isFinish" + ((BuildingsTimeParameters)i).ToString(), "true");
            //Bool parametr for editing types in PlayerPrefs
            else
                PlayerPrefs.SetString("BuildingsTimeParameters._isFinish" + ((BuildingsTimeParameters)i).ToString(), "false");
        }
    }
    //We load this parametrs
    public static void LoadAllBuildingsParameters()
    {
        // Missing keys fall back to 0 and "false", so on a first run every building loads as idle
        // with no elapsed time.
        for (var i = 0; i < System.Enum.GetNames(typeof(BuildingsTimeParameters)).Length; i++)
        {
            //From PlayerPrefs upload this parameters
            _BuildTimes[i] = PlayerPrefs.GetFloat("BuildingsTimeParameters._BuildTimes" + ((BuildingsTimeParameters)i).ToString(), 0);
            //Equation for making bool
            if (PlayerPrefs.GetString("BuildingsTimeParameters._isBuilding" + ((BuildingsTimeParameters)i).ToString(), "false").Equals("false"))
                _isBuilding[i] = false; // Making false
            else
                _isBuilding[i] = true; //Making true
            // Only the exact string "false" loads as false. Any other stored text, such as "true"
            // or "False", loads as true.
            if (PlayerPrefs.GetString("BuildingsTimeParameters._isFinish" + ((BuildingsTimeParameters)i).ToString(), "false").Equals("false"))
                _isFinish[i] = false; // Making false
            else
                _isFinish[i] = true; //Making true
        }
    }

    //We start build
    public static void SetBuilidngState(BuildingsTimeParameters parametr)
    {
        // Only raises the in-progress flag. Elapsed time isn't reset, so a slot that already holds
        // 300 seconds continues from 300.
        _isBuilding[(int)parametr] = true;
    }
    //We set max value for build ( it's finish of build )
    public static void SetBuilidngFinishState(BuildingsTimeParameters parametr)
    {
        // Leaves _isBuilding and the elapsed time as they are, so after this call both state
        // getters can return true.
        _isFinish[(int)parametr] = true;
    }

    //We get state of build
    public static bool GetBuilidngState(BuildingsTimeParameters parametr)
    {
        return _isBuilding[(int)parametr];
    }

    //We get state of finish build
    public static bool GetBuilidngFinishState(BuildingsTimeParameters parametr)
    {
        return _isFinish[(int)parametr];
    }

    //We get current states for paramert
    public static float GetBuilidngCurrentTime(BuildingsTimeParameters parametr)
    {
        // Returns elapsed seconds, not time remaining. The remaining time is the slot's BuildTimes
        // target minus this value, for example 600 - 450 = 150 for the Hut.
        return _BuildTimes[(int)parametr];
    }

    //In time there is time delta
    public static void AddSecond(BuildingsTimeParameters parametr)
    {
        //Checking for tutorial state
        if (TutorialConstructor.Step < 8 || TutorialConstructor.Step > 12)
        {
            //checking for build state ( easy detect )
            if (_isBuilding[(int)parametr])
            {
                //adding delta
                _BuildTimes[(int)parametr] += UnityEngine.Time.deltaTime;
                //Checking for bound
                if (_BuildTimes[(int)parametr] >= BuildTimes[(int)parametr])
                {
                    //Build in progress no
                    _isBuilding[(int)parametr] = false;
                    //Build finish yes
                    _isFinish[(int)parametr] = true;
                    //Notify camp window if it's on scene
                    GameObject campData = GameObject.Find("CampData");
                    // This point is reached only after a Time.deltaTime step pushes elapsed time
                    // to the target, and never during tutorial steps 8 to 12. Here the PlayerPrefs
                    // flags below are written whether or not the window exists.
                    if (campData != null)
                        campData.GetComponent<CampControl>().textLevelUp.GetComponent<newBuildWindow>().BuildUponTime((int)parametr);
                    //Register for build yes
                    PlayerPrefs.SetInt("BuildingState.RememberBuild", 1);
                    //Save about what kind of build was built
                    PlayerPrefs.SetInt("BuildingState.TypeOfBuild", (int)parametr);
                }
            }
        }
    }

    //In time there is time delta
    public static void AddTime(BuildingsTimeParameters parametr, float time)
    {
        //Similar to AddSecond( changes noted above)
        if (_isBuilding[(int)parametr])
        {
            // Unlike AddSecond, this ignores the tutorial step and adds any amount instead of the
            // frame delta.
            UnityEngine.Debug.Log("Add time call");
            // A negative amount is dropped, but the completion check below still runs, so
            // AddTime(Fire, -1) still finishes a Fire whose elapsed time already equals 60.
            if (time >= 0)
                //But here is no time always delta
                _BuildTimes[(int)parametr] += time;
            // Example: the Hut's target is 600 s and 550 s have passed. AddTime(Hut, 60) gives 610
            // >= 600, so the Hut is marked finished.
            if (_BuildTimes[(int)parametr] >= BuildTimes[(int)parametr])
            {
                _isBuilding[(int)parametr] = false;
                _isFinish[(int)parametr] = true;
                //Notify camp window if it's on scene
                GameObject campData = GameObject.Find("CampData");
                // Here, and in DeltaAsume, the RememberBuild and TypeOfBuild flags are written
                // only when no camp window is found.
                if (campData != null)
                    campData.GetComponent<CampControl>().textLevelUp.GetComponent<newBuildWindow>().BuildUponTime((int)parametr);
                else
                {
                    //Register for build yes
                    PlayerPrefs.SetInt("BuildingState.RememberBuild", 1);
                    //Save about what kind of build was built
                    PlayerPrefs.SetInt("BuildingState.TypeOfBuild", (int)parametr);
                }
            }
        }
    }

    //Clearing saved out date
    public static void ClearOutDate()
    {
        // DeltaAsume skips its catch-up while this key holds no date.
        PlayerPrefs.SetString("BuildingsTimeParameters.OutTime", "");
    }

    //Saving user current date
    public static void SaveOutDate()
    {
        // The time comes from NISTTime, not the device clock, and DateTime.ToString formats it
        // with the current culture, which is also what DateTime.TryParse uses when DeltaAsume
        // reads it back.
        string data = NISTTime.GetNISTDate().ToString();
        PlayerPrefs.SetString("BuildingsTimeParameters.OutTime", data);
    }

    //Method for finding time after exit from game
    public static void DeltaAsume()
    {
        //Get out date
        string outData = PlayerPrefs.GetString("BuildingsTimeParameters.OutTime", "");
        //If not empty
        if (!outData.Equals(""))
        {
            // The stored date is read but not cleared, so every call measures from the same saved
            // moment. ClearOutDate or a new SaveOutDate moves that starting point.
            System.DateTime oldData;
            // If parsing fails, the whole catch-up is skipped.
            if (!System.DateTime.TryParse(outData, out oldData))
                return;
            // Example: a date saved at 10:00:00 and read back at 10:15:00 gives 900 seconds.
            double deltaSeconds = (NISTTime.GetNISTDate() - oldData).TotalSeconds;
            // A negative gap, where the saved date is later than the current NIST time, skips the
            // whole catch-up.
            if (deltaSeconds >= 0)
                for (var i = 0; i < System.Enum.GetNames(typeof(BuildingsTimeParameters)).Length; i++)
                {
                    // Only slots still in progress receive the offline time. Idle and finished
                    // slots keep their elapsed value.
                    if (_isBuilding[i])
                    {
                        // The double gap is cast to float and added in one step. Example: the
                        // Palisade's target is 900 s, 300 s have passed, and 700 s were spent
                        // offline, so 300 + 700 = 1000 and the Palisade finishes.
                        _BuildTimes[i] += (float)deltaSeconds;
                        if (_BuildTimes[i] >= BuildTimes[i])
                        {
                            _isBuilding[i] = false;
                            _isFinish[i] = true;
                            //Notify camp window if it's on scene
                            GameObject campData = GameObject.Find("CampData");
                            // TypeOfBuild holds a single index, so if several buildings finish in
                            // one catch-up, the one latest in enum order is the one stored.
                            if (campData != null)
                                campData.GetComponent<CampControl>().textLevelUp.GetComponent<newBuildWindow>().BuildUponTime(i);
                            else
                            {
                                //Register for build yes
                                PlayerPrefs.SetInt("BuildingState.RememberBuild", 1);
                                //Save about what kind of build was built
                                PlayerPrefs.SetInt("BuildingState.TypeOfBuild", i);
                            }
                        }
                    }
                }
        }
    }
    //Enum for main buildings
    public enum Buildings {Fire, Hut, Palisade, Raft, Bonfire, Canopy, Abatis };

    //Enum for all build parameters
    public enum BuildingsTimeParameters { Fire, Hut, Palisade, Raft, Bonfire, Canopy, Abatis, LargeCanopy, LargeAbatis, LargeBonfire };

}
