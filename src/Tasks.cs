/*
 * Tracks story missions by episode. Each mission lists one or more goal types, and its progress is
 * kept in the mission structs and copied into PlayerPrefs under keys built from the mission name.
 * One persistent instance loads saved progress in Awake, then a coroutine rechecks the current
 * mission every second and flags it complete when all its goals hold. Resource changes arrive
 * through the PersonResources listener, and the public static Handle methods set the craft, build,
 * modify and location progress. A reward button grants the mission's rewards, advances
 * CurrentMission (rolling into the next episode at the end of the list) and saves, with all of
 * this state held in statics shared with the UI scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;

public class Tasks : MonoBehaviour, PersonResources.IPersonResources
{

    /// <summary>
    /// Member names go into PlayerPrefs keys through ToString in SaveStructData and LoadStructData,
    /// so renaming a member, or changing the location a mission uses, orphans its saved flag, which
    /// then reads back as false.
    /// </summary>
    public enum LocationType
    {
        Forest,
        Airplane,
        Mountain,
        NotExist,
        Bay,
        Glade,
        NotExist2,
        Bog
    }

    /// <summary>
    /// Each value is a goal kind checked by HandlerCondition; a mission may list several in its
    /// Type array and is complete only when every one of them holds.
    /// </summary>
    public enum MissionsType
    {
        GetResource,
        AccumulateResource,
        CraftItem,
        Build,
        FindLocation,
        PlayOnLevel,
        StartBuild,
        StartCraftItem,
        Modify,
        StartModify
    }

    public enum RewardType
    {
        Resource,
        Item
    }

    // Mission names as the mission list holds them (localization keys).
    public static class Names
    {
        public const string Равное_оружие = "Tasks.Name.16";
    }

    /// <summary>
    /// Goal or reward entry for a resource. As a goal, AmountOfResources holds what is still
    /// missing, recomputed as MaxOfResources minus the amount held and clamped at 0; for example
    /// Max 10 with 4 held gives 6. As a reward it is the amount granted.
    /// </summary>
    [System.Serializable]
    public struct KeyValueStruct
    {
        public PersonResources.AvailibleResources ResourceType;
        public int AmountOfResources;
        public int MaxOfResources;
    }

    /// <summary>
    /// Same layout for items: as a goal, AmountOfItems is MaxOfItems minus the count held, clamped
    /// at 0; as a reward it is the count given.
    /// </summary>
    [System.Serializable]
    public struct KeyValueStructItem
    {

        public PersonResources.AvailibleResources ItemType;
        public int AmountOfItems;
        public int MaxOfItems;
    }

    /// <summary>
    /// One mission: fields authored in the inspector plus progress fields that SaveStructData and
    /// LoadStructData persist under keys starting with "Tasks." and the Name, so two missions with
    /// the same Name share saved progress and renaming one drops its saved data.
    /// </summary>
    [System.Serializable]
    public struct MissionStruct
    {
        public string Name;
        public string Description;
        public string FinishName;
        public List<string> Subtasks;
        /// <summary>
        /// An empty array makes the mission count as complete on the first check, since zero met
        /// goals equals zero listed.
        /// </summary>
        public MissionsType[] Type; //Задание
        public bool MissionInProcess;
        public bool MissionComplete;
        public bool RewardAchieved;

        [Header("For Mission Type GetResource")]
        public KeyValueStruct[] Resources;

        [Header("For Mission Type Build")]
        public BuildingsState.BuildingsTimeParameters BuildType;
        public bool isBuilded;

        [Header("For Mission Type Start Build")]
        public BuildingsState.BuildingsTimeParameters StartBuildType;
        public bool isStartBuilded;

        [Header("For Mission Type AccumulateResource")]
        public KeyValueStruct[] ResourcesForAccumulate;

        [Header("For Mission Type CraftItem")]
        public KeyValueStructItem[] Items;

        [Header("For Mission Type StartCraftItem")]
        public KeyValueStructItem[] StartItems;

        [Header("For Mission Type FindLocation")]
        public LocationType LocationFind;
        public bool isLocationFind;

        [Header("For Mission Type PlayOnLevel")]
        public LocationType LocationPlay;
        public bool isLocationPlayed;

        [Header("For Mission Type Modify")]
        public BuildingsState.BuildingsTimeParameters ModifyType;
        public bool isModify;

        [Header("For Mission Type StartModify")]
        public BuildingsState.BuildingsTimeParameters StartModifyType;
        public bool isStartModify;

        [Header("Scene to load")]
        public string Scene;

        [Header("Rewards")]
        public KeyValueStruct[] RewardResources;
        public KeyValueStructItem[] RewardItems;
    }

    /// <summary>
    /// Set by the first instance to awake; later instances destroy themselves.
    /// </summary>
    public static Tasks instanceRef;
    /// <summary>
    /// Defaults used in Awake when no saved index exists, so a fresh game starts at episode 1,
    /// mission 0.
    /// </summary>
    public static int CurrentEpisode = 1;
    public static int CurrentMission;
    /// <summary>
    /// Refers to the same array as MissionsList1 or MissionsList2, not a copy, so every handler
    /// writing through it changes the inspector list in place.
    /// </summary>
    public static MissionStruct[] CurrentMissionsList;

    /// <summary>
    /// Any episode other than 2 uses this list in Awake.
    /// </summary>
    [Header("Episode 1")]
    public MissionStruct[] MissionsList1;

    [Header("Episode 2")]
    public MissionStruct[] MissionsList2;

    /// <summary>
    /// Handle the Condition for completing the tasks.
    /// </summary>
    /// <param name="MissionsList"> All Missions</param>
    /// <returns>Mission is complete?</returns>
    private static bool HandlerCondition(MissionStruct[] MissionsList)
    {
        bool CompliteStatus = false;
        // Counts the goal types that are met; completion needs it to reach Type.Length.
        int MissionCondition = 0;
        foreach (MissionsType Type in MissionsList[CurrentMission].Type)
        {
            switch (Type)
            {
                case MissionsType.GetResource:
                    // A GetResource goal is met when every entry has nothing left to collect, and
                    // an empty Resources array also counts as met. The remaining amounts are kept
                    // current by HandleResourceAdd, not here.
                    int Counter = 0;
                    foreach (KeyValueStruct Resource in MissionsList[CurrentMission].Resources)
                    {
                        if (Resource.AmountOfResources <= 0) Counter++;
                    }

                    if (Counter == MissionsList[CurrentMission].Resources.Length) MissionCondition++;
                    break;

                case MissionsType.AccumulateResource:
                    Counter = 0;
                    // Accumulate refers to the mission's own array, so the recomputed amounts stay
                    // in the mission and are saved below. Example: Max 10 with 12 held gives
                    // Max(0, -2) = 0, which counts as met.
                    KeyValueStruct[] Accumulate = MissionsList[CurrentMission].ResourcesForAccumulate;
                    for (int i = 0; i < Accumulate.Length; i++)
                    {
                        Accumulate[i].AmountOfResources = Mathf.Max(0, Accumulate[i].MaxOfResources - PersonResources.GetResource(Accumulate[i].ResourceType));
                        if (Accumulate[i].AmountOfResources <= 0) Counter++;
                    }

                    if (Counter == Accumulate.Length) MissionCondition++;
                    else CompliteStatus = false;
                    break;

                case MissionsType.CraftItem:
                    Counter = 0;
                    // Items amounts are refreshed by HandleCraftItem; this case only reads them.
                    foreach (KeyValueStructItem Item in MissionsList[CurrentMission].Items)
                    {
                        if (Item.AmountOfItems <= 0) Counter++;
                    }

                    if (Counter == MissionsList[CurrentMission].Items.Length) MissionCondition++;
                    break;

                case MissionsType.FindLocation:
                    // Flag goals are met once the matching Handle method has set their flag.
                    if (MissionsList[CurrentMission].isLocationFind) MissionCondition++;
                    break;

                case MissionsType.PlayOnLevel:
                    if (MissionsList[CurrentMission].isLocationPlayed) MissionCondition++;
                    break;

                case MissionsType.Build:
                    if (MissionsList[CurrentMission].isBuilded) MissionCondition++;
                    break;

                case MissionsType.StartBuild:
                    if (MissionsList[CurrentMission].isStartBuilded) MissionCondition++;
                    break;

                case MissionsType.StartCraftItem:
                    Counter = 0;
                    foreach (KeyValueStructItem Item in MissionsList[CurrentMission].StartItems)
                    {
                        if (Item.AmountOfItems <= 0) Counter++;
                    }

                    if (Counter == MissionsList[CurrentMission].StartItems.Length) MissionCondition++;
                    break;
                case MissionsType.Modify:
                    if (MissionsList[CurrentMission].isModify) MissionCondition++;
                    break;

                case MissionsType.StartModify:
                    if (MissionsList[CurrentMission].isStartModify) MissionCondition++;
                    break;

            }
        }

        Debug.Log("Handler Condition Called");
        // Duplicate types in the array are each counted, so a type listed twice still passes when
        // its goal holds.
        if (MissionCondition == MissionsList[CurrentMission].Type.Length)
        {         
            CompliteStatus = true;
            Attention.Activate();
        }

        // Saves on every call, met or not, so the one-second poll writes PlayerPrefs on each tick
        // while a mission is open.
        SaveStructData(MissionsList);
        return CompliteStatus;
    }

    /// <summary>
    /// Refreshes the remaining amounts of GetResource goals for every mission in
    /// CurrentMissionsList, not only the current one. It uses the absolute amount held rather than
    /// a change, which is why the add and decrease callbacks can share it. Example: Max 5 with 3
    /// held leaves 2, and with 7 held leaves 0. It writes through CurrentMissionsList but saves the
    /// list passed in.
    /// </summary>
    private static void HandleResourceAdd(MissionStruct[] MissionsList, int count, PersonResources.AvailibleResources type)
    {
        for (int i = 0; i < CurrentMissionsList.Length; i++)
        {
            for (int j = 0; j < CurrentMissionsList[i].Resources.Length; j++)
            {
                if (type == CurrentMissionsList[i].Resources[j].ResourceType)
                {
                    Debug.Log("Amount of resources changed " + CurrentMissionsList[i].Resources[j].AmountOfResources);

                    CurrentMissionsList[i].Resources[j].AmountOfResources = CurrentMissionsList[i].Resources[j].MaxOfResources - PersonResources.GetResource(type);
                    if (CurrentMissionsList[i].Resources[j].AmountOfResources < 0) CurrentMissionsList[i].Resources[j].AmountOfResources = 0;
                }

            }
        }
        SaveStructData(MissionsList);
    }

    /// <summary>
    /// For item types only, sets each matching Items goal across all missions to MaxOfItems minus
    /// the count held, clamped at 0. Resources that are not items leave the goals unchanged but
    /// still trigger a save.
    /// </summary>
    public static void HandleCraftItem(MissionStruct[] MissionsList, int count, PersonResources.AvailibleResources type, string MissionName)
    {
        Debug.Log("CallHandleCraftItem");
        if (PersonResources.IsItem(type))
        {
            Debug.Log("HandleCraftItem");
            for (int i = 0; i < CurrentMissionsList.Length; i++)
            {
                for (int j = 0; j < CurrentMissionsList[i].Items.Length; j++)
                {
                    if (type == CurrentMissionsList[i].Items[j].ItemType)
                    {
                        CurrentMissionsList[i].Items[j].AmountOfItems = CurrentMissionsList[i].Items[j].MaxOfItems - PersonResources.GetResource(type);
                        if (CurrentMissionsList[i].Items[j].AmountOfItems < 0) CurrentMissionsList[i].Items[j].AmountOfItems = 0;
                    }
                }

                
            }
        }
        SaveStructData(MissionsList);
    }

    /// <summary>
    /// Same as HandleCraftItem, but for StartItems goals.
    /// </summary>
    public static void HandleStartCraftItem(MissionStruct[] MissionsList, int count, PersonResources.AvailibleResources type, string MissionName)
    {
        if (PersonResources.IsItem(type))
        {
            Debug.Log("HandleCraftItem");
            for (int i = 0; i < CurrentMissionsList.Length; i++)
            {
                for (int j = 0; j < CurrentMissionsList[i].StartItems.Length; j++)
                {
                    if (type == CurrentMissionsList[i].StartItems[j].ItemType)
                    {
                        CurrentMissionsList[i].StartItems[j].AmountOfItems = CurrentMissionsList[i].StartItems[j].MaxOfItems - PersonResources.GetResource(type);
                        if (CurrentMissionsList[i].StartItems[j].AmountOfItems < 0) CurrentMissionsList[i].StartItems[j].AmountOfItems = 0;
                    }
                }


            }
        }
        SaveStructData(MissionsList);
        Debug.Log("CallHandleCraftItem");
    }

    /// <summary>
    /// Marks PlayOnLevel progress on every mission whose localized name, from
    /// Localizator.GetTextValue, equals MissionName, so callers pass the displayed text rather than
    /// the key. A null list is ignored, and the flag is set even if the mission is not the current
    /// one.
    /// </summary>
    public static void HandlePlayOnLocation(MissionStruct[] MissionsList, string MissionName)
    {
        if (MissionsList != null)
        {
            for (int i = 0; i < MissionsList.Length; i++)
            {
                if (MissionName.Equals(Localizator.GetTextValue(MissionsList[i].Name)))
                {
                    Debug.Log("HandlePlayOnLocation");
                    if (MissionsList != null) MissionsList[i].isLocationPlayed = true;
                    if (MissionsList != null) SaveStructData(MissionsList);
                }
                
            }
        }
    }
    /// <summary>
    /// Same name match as HandlePlayOnLocation, for FindLocation, but MissionsList must not be
    /// null.
    /// </summary>
    public static void HandleFindLocation(MissionStruct[] MissionsList, string MissionName)
    {
        for (int i = 0; i < MissionsList.Length; i++)
        {
            if (MissionName.Equals(Localizator.GetTextValue(MissionsList[i].Name)))
            {
                Debug.Log("Handle find location");
                MissionsList[i].isLocationFind = true;
                SaveStructData(MissionsList);
            }
        }
    }

    /// <summary>
    /// Only the localized name decides the match; the building type is not compared.
    /// </summary>
    public static void HandleBuild(MissionStruct[] MissionsList, BuildingsState.BuildingsTimeParameters type, string MissionName)
    {
        for (int i = 0; i < MissionsList.Length; i++)
        {
            if (MissionName.Equals(Localizator.GetTextValue(MissionsList[i].Name)))
            {
                Debug.Log("HandleBuild");
                MissionsList[i].isBuilded = true;
                SaveStructData(MissionsList);
            }
        }
    }

    /// <summary>
    /// Same name-based match, setting isModify.
    /// </summary>
    public static void HandleModify(MissionStruct[] MissionsList, BuildingsState.BuildingsTimeParameters type, string MissionName)
    {
        for (int i = 0; i < MissionsList.Length; i++)
        {
            if (MissionName.Equals(Localizator.GetTextValue(MissionsList[i].Name)))
            {
                Debug.Log("HandleModify");
                MissionsList[i].isModify = true;
                SaveStructData(MissionsList);
            }
        }
    }

    /// <summary>
    /// Same name-based match, setting isStartModify.
    /// </summary>
    public static void HandleStartModify(MissionStruct[] MissionsList, BuildingsState.BuildingsTimeParameters type, string MissionName)
    {
        for (int i = 0; i < MissionsList.Length; i++)
        {
            if (MissionName.Equals(Localizator.GetTextValue(MissionsList[i].Name)))
            {
                Debug.Log("HandleStartModify");
                MissionsList[i].isStartModify = true;
                SaveStructData(MissionsList);
            }
        }
    }

    /// <summary>
    /// Same name-based match, setting isStartBuilded.
    /// </summary>
    public static void HandleStartBuild(MissionStruct[] MissionsList, BuildingsState.BuildingsTimeParameters type, string MissionName)
    {
        for (int i = 0; i < MissionsList.Length; i++)
        {
            if (MissionName.Equals(Localizator.GetTextValue(MissionsList[i].Name)))
            {
                Debug.Log("HandleStartBuild");
                MissionsList[i].isStartBuilded = true;
                SaveStructData(MissionsList);
            }
        }
    }

    /// <summary>
    /// Points CurrentMissionsList at the given list and marks the current mission active unless it
    /// is already complete; CurrentMission must already be a valid index into that list.
    /// </summary>
    private static void InitEpisode(MissionStruct[] MissionsList)
    {
        CurrentMissionsList = MissionsList;
        if (!CurrentMissionsList[CurrentMission].MissionComplete) CurrentMissionsList[CurrentMission].MissionInProcess = true;
    }

    /// <summary>
    /// Closes the current mission, advances the index and resets related state; it is called only
    /// by Reward, after the rewards are granted.
    /// </summary>
    private static void CompleteMission(MissionStruct[] MissionsList)
    {
        MissionsList[CurrentMission].MissionInProcess = false;
        MissionsList[CurrentMission].MissionComplete = true;
        // Mission numbers are logged one-based here.
        FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Эпизод " + CurrentEpisode + " Квест " + (CurrentMission + 1));
        // The mission with this name key jumps three places ahead, for example from 14 to 17,
        // skipping the two missions after it; any other mission moves to the next index.
        if (MissionsList[CurrentMission].Name.Equals("Tasks.Name.16.1.1"))
        {
            CurrentMission += 3;
        }
        else
        {
            CurrentMission++;
        }



        // Past the end of the list, the episode advances and the index restarts at 0. The next
        // episode's list is not loaded here; when the new episode is 2, RewardOrLoadLocation
        // switches to MissionsList2 after this returns.
        if (CurrentMission >= MissionsList.Length)
        {
            CurrentEpisode++;
            CurrentMission = 0;

            PlayerPrefs.SetInt("RateWindow.AllowAppear", 1);
            
        }

        MissionsList[CurrentMission].MissionInProcess = true;
        MissionsList[CurrentMission].MissionComplete = false;

        // If the episode just became 2, this save writes only the two indices.
        SaveStructData(MissionsList);

        Attention.Activate();

        // Resets the map search state for the next mission and persists it immediately.
        MapData.FindStatus = 0;
        PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);

        // Lets TasksWindowControl show the window again when the next mission completes.
        TasksWindowControl.Appear = false;
    }

    /// <summary>
    /// Grants the current mission's rewards, then completes it; does nothing unless MissionComplete
    /// is set.
    /// </summary>
    private static void Reward(MissionStruct[] MissionsList)
    {
        if (MissionsList[CurrentMission].MissionComplete)
        {
            foreach (KeyValueStruct Resource in MissionsList[CurrentMission].RewardResources)
            {
                PersonResources.AddResource(Resource.ResourceType, Resource.AmountOfResources);
            }

            foreach (KeyValueStructItem Item in MissionsList[CurrentMission].RewardItems)
            {
                PersonResources.AddResource(Item.ItemType, Item.AmountOfItems);
            }

            // Set before CompleteMission so that its save stores the flag.
            MissionsList[CurrentMission].RewardAchieved = true;
            // Logs the zero-based index, unlike CompleteMission, which adds one.
            FirebaseAnalytics.LogEvent("Задания", "Награда получена", "Эпизод " + CurrentEpisode + " : Задание " + CurrentMission);
            CompleteMission(MissionsList);
            
        }
    }

    /// <summary>
    /// Always writes the two indices, but writes per-mission progress only when the episode is not
    /// 2 and the list is not null. Keys are "Tasks." plus the mission Name plus a field path, with
    /// array entries suffixed by their index, and they must match LoadStructData exactly.
    /// </summary>
    private static void SaveStructData(MissionStruct[] MissionsList)
    {
        PlayerPrefs.SetInt("Tasks.CurrentMission", CurrentMission);
        PlayerPrefs.SetInt("Tasks.CurrentEpisode", CurrentEpisode);

        if (CurrentEpisode != 2 && MissionsList != null)
        {
            foreach (MissionStruct Mission in MissionsList)
            {
                SetBoolPrefs("Tasks." + Mission.Name + ".MissionInProcess", Mission.MissionInProcess);
                SetBoolPrefs("Tasks." + Mission.Name + ".MissionComplete", Mission.MissionComplete);
                SetBoolPrefs("Tasks." + Mission.Name + ".RewardAchieved", Mission.RewardAchieved);

                for (int i = 0; i < Mission.Resources.Length; i++)
                {
                    PlayerPrefs.SetInt("Tasks." + Mission.Name + ".Resources.AmountOfResources." + i, Mission.Resources[i].AmountOfResources);
                }

                for (int i = 0; i < Mission.ResourcesForAccumulate.Length; i++)
                {
                    PlayerPrefs.SetInt("Tasks." + Mission.Name + ".ResourcesForAccumulate.AmountOfResources." + i, Mission.ResourcesForAccumulate[i].AmountOfResources);
                }

                for (int i = 0; i < Mission.Items.Length; i++)
                {
                    PlayerPrefs.SetInt("Tasks." + Mission.Name + ".Items.AmountOfResources." + i, Mission.Items[i].AmountOfItems);
                }

                for (int i = 0; i < Mission.StartItems.Length; i++)
                {
                    PlayerPrefs.SetInt("Tasks." + Mission.Name + ".StartItems.AmountOfResources." + i, Mission.StartItems[i].AmountOfItems);
                }

                // Flag keys include the name of the enum value; for example, a LocationFind of
                // Forest gives "Tasks.<Name>.Forest.isLocationFind".
                SetBoolPrefs("Tasks." + Mission.Name + "." + Mission.StartBuildType.ToString() + ".isStartBuilded", Mission.isStartBuilded);
                SetBoolPrefs("Tasks." + Mission.Name + "." + Mission.BuildType.ToString() + ".isBuilded", Mission.isBuilded);
                SetBoolPrefs("Tasks." + Mission.Name + "." + Mission.LocationFind.ToString() + ".isLocationFind", Mission.isLocationFind);
                SetBoolPrefs("Tasks." + Mission.Name + "." + Mission.LocationPlay.ToString() + ".isLocationPlayed", Mission.isLocationPlayed);
                SetBoolPrefs("Tasks." + Mission.Name + "." + Mission.ModifyType.ToString() + ".isModify", Mission.isModify);
                SetBoolPrefs("Tasks." + Mission.Name + "." + Mission.StartModifyType.ToString() + ".isStartModify", Mission.isStartModify);
            }
        }
    }

    /// <summary>
    /// Rebuilds each mission from its authored fields plus saved progress. Missing keys give false
    /// for flags and MaxOfResources or MaxOfItems for amounts, so an unsaved goal starts with
    /// everything still to collect. A field added to MissionStruct has to be copied here too, or it
    /// resets to its default on every load.
    /// </summary>
    private static void LoadStructData(MissionStruct[] MissionsList)
    {
        for (int i = 0; i < MissionsList.Length; i++)
        {
            MissionStruct tmp = new MissionStruct();
            tmp.Name = MissionsList[i].Name;
            tmp.Description = MissionsList[i].Description;
            tmp.FinishName = MissionsList[i].FinishName;
            tmp.Subtasks = MissionsList[i].Subtasks;
            tmp.Type = MissionsList[i].Type;

            tmp.MissionInProcess = GetBoolPrefs("Tasks." + MissionsList[i].Name + ".MissionInProcess");
            tmp.MissionComplete = GetBoolPrefs("Tasks." + MissionsList[i].Name + ".MissionComplete");
            tmp.RewardAchieved = GetBoolPrefs("Tasks." + MissionsList[i].Name + ".RewardAchieved");
            // The arrays are shared with the old struct, so the amount writes below change the
            // inspector arrays in place.
            tmp.Resources = MissionsList[i].Resources;

            tmp.BuildType = MissionsList[i].BuildType;
            tmp.StartBuildType = MissionsList[i].StartBuildType;
            tmp.ModifyType = MissionsList[i].ModifyType;
            tmp.StartModifyType = MissionsList[i].StartModifyType;

            tmp.ResourcesForAccumulate = MissionsList[i].ResourcesForAccumulate;
            tmp.Items = MissionsList[i].Items;
            tmp.StartItems = MissionsList[i].StartItems;
            tmp.LocationFind = MissionsList[i].LocationFind;
            tmp.LocationPlay = MissionsList[i].LocationPlay;
            tmp.Scene = MissionsList[i].Scene;

            tmp.RewardItems = MissionsList[i].RewardItems;
            tmp.RewardResources = MissionsList[i].RewardResources;

            for (int j = 0; j < MissionsList[i].Resources.Length; j++)
            {
                tmp.Resources[j].AmountOfResources = PlayerPrefs.GetInt("Tasks." + MissionsList[i].Name + ".Resources.AmountOfResources." + j,
                                                                         MissionsList[i].Resources[j].MaxOfResources);
            }

            for (int j = 0; j < MissionsList[i].ResourcesForAccumulate.Length; j++)
            {
                tmp.ResourcesForAccumulate[j].AmountOfResources = PlayerPrefs.GetInt("Tasks." + MissionsList[i].Name + ".ResourcesForAccumulate.AmountOfResources." + j,
                                                                                     MissionsList[i].ResourcesForAccumulate[j].MaxOfResources);
            }

            for (int j = 0; j < MissionsList[i].Items.Length; j++)
            {
                tmp.Items[j].AmountOfItems = PlayerPrefs.GetInt("Tasks." + MissionsList[i].Name + ".Items.AmountOfResources." + j,
                                                                MissionsList[i].Items[j].MaxOfItems);
            }

            for (int j = 0; j < MissionsList[i].StartItems.Length; j++)
            {
                tmp.StartItems[j].AmountOfItems = PlayerPrefs.GetInt("Tasks." + MissionsList[i].Name + ".StartItems.AmountOfResources." + j,
                                                                MissionsList[i].StartItems[j].MaxOfItems);
            }

            tmp.isStartBuilded = GetBoolPrefs("Tasks." + MissionsList[i].Name + "." + MissionsList[i].StartBuildType.ToString() + ".isStartBuilded");
            tmp.isBuilded = GetBoolPrefs("Tasks." + MissionsList[i].Name + "." + MissionsList[i].BuildType.ToString() + ".isBuilded");
            tmp.isLocationFind = GetBoolPrefs("Tasks." + MissionsList[i].Name + "." + MissionsList[i].LocationFind.ToString() + ".isLocationFind");
            tmp.isLocationPlayed = GetBoolPrefs("Tasks." + MissionsList[i].Name + "." + MissionsList[i].LocationPlay.ToString() + ".isLocationPlayed");
            tmp.isModify = GetBoolPrefs("Tasks." + MissionsList[i].Name + "." + MissionsList[i].ModifyType.ToString() + ".isModify");
            tmp.isStartModify = GetBoolPrefs("Tasks." + MissionsList[i].Name + "." + MissionsList[i].StartModifyType.ToString() + ".isStartModify");

            // Structs are values, so the rebuilt struct must be stored back into the array.
            MissionsList[i] = tmp;
        }
    }

    /// <summary>
    /// Only a stored 1 reads as true; a missing key or any other number reads as false.
    /// </summary>
    private static bool GetBoolPrefs(string key)
    {
        bool val = false;

        if (PlayerPrefs.GetInt(key, 0) == 1) val = true;

        return val;
    }

    /// <summary>
    /// Stores true as 1 and false as 0, the form GetBoolPrefs expects.
    /// </summary>
    private static void SetBoolPrefs(string key, bool b)
    {
        if (b) PlayerPrefs.SetInt(key, 1);
        else PlayerPrefs.SetInt(key, 0);
    }

    private void Awake()
    {
        // Assigned before the singleton check, so every instance that awakes becomes the listener,
        // including one removed just below.
        PersonResources.ChangeListener = this;

        MapData.OpenedLocations = PlayerPrefs.GetInt("MapData.OpenedLocations", 0);
        MapData.FindStatus = PlayerPrefs.GetInt("MapData.FindStatus", 0);
        MapData.BushEnter = PlayerPrefs.GetInt("MapData.BushEnter", 0);

        if (instanceRef == null)
        {
            instanceRef = this;
            DontDestroyOnLoad(gameObject);

            // Indices are restored before the list is chosen, since the episode decides which list
            // is used.
            CurrentMission = PlayerPrefs.GetInt("Tasks.CurrentMission", CurrentMission);
            CurrentEpisode = PlayerPrefs.GetInt("Tasks.CurrentEpisode", CurrentEpisode);

            CurrentMissionsList = MissionsList1;
            if (CurrentEpisode == 2) CurrentMissionsList = MissionsList2;

            // Loading must come before InitEpisode so that the in-process flag it sets is not
            // overwritten by saved values.
            LoadStructData(CurrentMissionsList);
            InitEpisode(CurrentMissionsList);

            // Polling starts only on the kept instance.
            StartCoroutine(HandleCompliteTaskCoroutine());
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    private void Start()
    {

    }

    /// <summary>
    /// Runs the same check as one pass of the coroutine below.
    /// </summary>
    private void HandleCompliteTaskCoroutine2()
    {
        if (CurrentEpisode != 2)
        {
            if (!CurrentMissionsList[CurrentMission].MissionComplete)
            {
                CurrentMissionsList[CurrentMission].MissionComplete = HandlerCondition(CurrentMissionsList);
            }
        }
    }

    /// <summary>
    /// Every second, while the episode is not 2 and the current mission is still open, stores the
    /// result of HandlerCondition; once the mission is complete it is not rechecked until
    /// CurrentMission changes.
    /// </summary>
    IEnumerator HandleCompliteTaskCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (CurrentEpisode != 2)
            {
                if (!CurrentMissionsList[CurrentMission].MissionComplete)
                {
                    CurrentMissionsList[CurrentMission].MissionComplete = HandlerCondition(CurrentMissionsList);
                }
            }
        }
    }

    /// <summary>
    /// Entry point for the reward button; works on whichever list is current.
    /// </summary>
    public void ButtonReward()
    {
        RewardOrLoadLocation(CurrentMissionsList);
    }

    /// <summary>
    /// Only a completed mission is rewarded and advanced. When that advance reaches episode 2, the
    /// list switches to MissionsList2 and the object is toggled off and on; in Unity, deactivating
    /// a GameObject stops its coroutines and Awake does not run again, so the polling coroutine
    /// ends here.
    /// </summary>
    public void RewardOrLoadLocation(MissionStruct[] MissionsList)
    {
        if (MissionsList[CurrentMission].MissionComplete)
        {
            Reward(MissionsList);
            if (CurrentEpisode == 2)
            {
                CurrentMissionsList = MissionsList2;

                gameObject.SetActive(false);
                gameObject.SetActive(true);
            }

            Attention.ClearApearFlag();
            
        }
    }

    /// <summary>
    /// Saves map and mission state on pause and reloads both on resume, so PlayerPrefs hold the
    /// data while the app is in the background.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
            PlayerPrefs.SetInt("MapData.OpenedLocations", MapData.OpenedLocations);
            PlayerPrefs.SetInt("MapData.BushEnter", MapData.BushEnter);
            SaveStructData(CurrentMissionsList);
        }
        else
        {
            MapData.FindStatus = PlayerPrefs.GetInt("MapData.FindStatus", 0);
            MapData.OpenedLocations = PlayerPrefs.GetInt("MapData.OpenedLocations", 0);
            MapData.BushEnter = PlayerPrefs.GetInt("MapData.BushEnter", 0);
            // Progress is rebuilt from prefs, then the current mission is marked active again.
            LoadStructData(CurrentMissionsList);
            InitEpisode(CurrentMissionsList);
        }
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
        PlayerPrefs.SetInt("MapData.OpenedLocations", MapData.OpenedLocations);
        PlayerPrefs.SetInt("MapData.BushEnter", MapData.BushEnter);
        SaveStructData(CurrentMissionsList);
    }

    /// <summary>
    /// Also runs for a duplicate removed in Awake; it writes the shared static state, not its own
    /// lists.
    /// </summary>
    private void OnDestroy()
    {
        PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
        PlayerPrefs.SetInt("MapData.OpenedLocations", MapData.OpenedLocations);
        PlayerPrefs.SetInt("MapData.BushEnter", MapData.BushEnter);
        SaveStructData(CurrentMissionsList);
    }


    /// <summary>
    /// Sets the current mission directly, with no range check and no save. The polling coroutine
    /// indexes CurrentMissionsList with it within a second, so the index must be valid for that
    /// list, and it reaches PlayerPrefs only on the next save.
    /// </summary>
    public void ChooseTask (int index)
    {
        CurrentMission = index;
    }

    /// <summary>
    /// Listener callback from PersonResources; it refreshes goals only while the current mission is
    /// open. A NotImplementedException thrown inside is swallowed; any other exception propagates.
    /// </summary>
    public void onAddResource(PersonResources.AvailibleResources type, int count)
    {
        try
        {
            if (!CurrentMissionsList[CurrentMission].MissionComplete)
            {
                HandleResourceAdd(CurrentMissionsList, count, type);
            }
        }
        catch (System.NotImplementedException)
        {

        }
    }

    /// <summary>
    /// Uses the same refresh as onAddResource, since HandleResourceAdd reads the total held rather
    /// than the change.
    /// </summary>
    public void onDecResource(PersonResources.AvailibleResources type, int count)
    {
        try
        {
            if (!CurrentMissionsList[CurrentMission].MissionComplete)
            {
                HandleResourceAdd(CurrentMissionsList, count, type);
            }
        }
        catch (System.NotImplementedException)
        {

        }
    }
}
