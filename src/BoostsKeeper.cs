/*
 * Keeps the player's boosts in a static list of value-type entries that is shared by the whole
 * process. The list is restored from PlayerPrefs when the first keeper wakes, and it is written
 * back after each add, remove, use or clear. Because Boosts is a struct, every change copies an
 * entry out of BoostsStore, edits the copy and stores it back. Activation is exclusive: turning
 * one type on turns all the others off. Lance and Torch are announced to the play field through
 * the Activate and Deactivate delegates, with field indexes 0 and 1. Active is not saved, so
 * reloaded boosts always start inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoostsKeeper : MonoBehaviour
{
    /// <summary>
    /// Set by the first keeper to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static BoostsKeeper instance;
    /// <summary>
    /// Cap on the number of distinct boost types held. A new type is ignored while the list is
    /// full, but a type already stored can still gain count.
    /// </summary>
    public static int MaxBoostCount = 3;

    public struct Boosts
    {
        public PersonResources.AvailibleResources Type;
        public int Count;
        public bool Active;
        /// <summary>
        /// Durability for the axe. DecBoost spends it before Count and refills it to 3 each time
        /// one axe is used up.
        /// </summary>
        public int Defence;
    };

    public static List<Boosts> BoostsStore = new List<Boosts>();

    public delegate void BoostOnPlayField(int index);

    /// <summary>
    /// Both start as Message, which only logs the index. They are public static fields, so they can
    /// be reassigned.
    /// </summary>
    public static BoostOnPlayField Activate = Message;
    public static BoostOnPlayField Deactivate = Message;

    public void Awake()
    {
        if (instance == null)
        {
            // LoadBoostMassive appends to the list, so the list is reset first. Otherwise the
            // saved entries would be added on top of whatever the static list already held.
            BoostsStore = new List<Boosts>();

            LoadBoostMassive();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
    
    public void InitAxe()
    {
        Boosts boost = new Boosts();
        boost.Type = PersonResources.AvailibleResources.Axe;
        boost.Count = 1;
        boost.Defence = 3;
    }
    public static void BoostInfo(Boosts boost)
    {
        Debug.Log(boost.Type);
        Debug.Log(boost.Count);
        Debug.Log(boost.Defence);
        Debug.Log(boost.Active);
    }
    public static void Message(int index)
    {
        Debug.Log(index);
    }

    /// <summary>
    /// Returns the Count of the last entry of that type, or -1 when the type is not stored.
    /// </summary>
    public static int ReturnEquipedType(PersonResources.AvailibleResources type)
    {   //Эта функция возвращает сколько бустов есть в хранилище
        int boosts = -1;
        foreach(Boosts b in BoostsStore)
        {
            if(b.Type == type)
            {
                boosts = b.Count;
            }
        }

        return boosts;
    }

    public static void ClearAll()
    {
        // Saving writes a length of 0. The old per-index keys stay in PlayerPrefs, but the loader
        // never reads past the saved length.
        BoostsStore.Clear();
        SaveBoostMassive();
    }
    
    public static void AddBoost(Boosts boost)
    {
        if (BoostsStore == null)
        {
            BoostsStore = new List<Boosts>();
        }

        // A stored type is always accepted; a new type only while fewer than MaxBoostCount types
        // are held. Example: with Lance, Torch and Axe stored, adding Lance raises its Count,
        // while adding any other type changes nothing but still logs and saves.
        int index = BoostsStore.FindIndex(b => b.Type == boost.Type);
        if (BoostsStore.Count < MaxBoostCount || index >= 0)
        {
            if (index < 0)
            {
                BoostsStore.Add(boost);
                BoostInfo(boost);
            }
            else
            {
                // An existing entry grows by exactly one, whatever Count the incoming boost
                // carries.
                Boosts cachBoost = BoostsStore[index];
                cachBoost.Count++;
                BoostsStore[index] = cachBoost;
            }
        }

        for(int i=0; i< BoostsStore.Count; i++)
        {
            BoostInfo(BoostsStore[i]);
        }
        SaveBoostMassive();
    }
    public static void RemoveBoost(PersonResources.AvailibleResources type)
    {
        Boosts boost = new Boosts();

        foreach (Boosts b in BoostsStore)
        {
            if (b.Type == type)
            {
                boost = b;
            }
        }

        // List.Remove compares structs field by field. The entry removed is the first one equal in
        // every field to the last match found above.
        if (BoostsStore.Contains(boost))
        {
            BoostsStore.Remove(boost);
        }
        // Saves even when nothing was removed.
        SaveBoostMassive();
    }

    public static void ActivateBoost(PersonResources.AvailibleResources Type)
    {   //При нажатии на кнопку - активируем выбранный буст, остальные переводим в неактивированное состояние
        // Every entry is rewritten: the chosen type becomes active and all others inactive. Only
        // Lance and Torch raise an Activate call.
        for (int i = 0; i < BoostsStore.Count; i++)
        {
            Boosts boost = BoostsStore[i];
            if (BoostsStore[i].Type != Type)
            {
                boost.Active = false;
            }
            else
            {
                boost.Active = true;
                switch (boost.Type)
                {
                    case PersonResources.AvailibleResources.Lance:
                        Activate(0);
                        break;
                    case PersonResources.AvailibleResources.Torch:
                        Activate(1);
                        break;
                }
            }
            BoostsStore[i] = boost;
        }
    }
    public static void DectivateBoost(PersonResources.AvailibleResources Type)
    {   //При нажатии на кнопку - выключаем выбранный элемент и отправляем соответствующий маркер для удаления его с поля
        // Only the chosen entry changes; the other entries keep their state.
        for (int i = 0; i < BoostsStore.Count; i++)
        {
            Boosts boost = BoostsStore[i];
            if (BoostsStore[i].Type == Type)
            {
                boost.Active = false;
                switch (boost.Type)
                {
                    case PersonResources.AvailibleResources.Lance:
                        Deactivate(0);
                        break;
                    case PersonResources.AvailibleResources.Torch:
                        Deactivate(1);
                        break;
                }

                BoostsStore[i] = boost;
            }
        }
    }

    public static void ApplyBoost(PersonResources.AvailibleResources Type)
    {   //При нажатии на ответочку убираем из списка boosts и удаляем из общего кол-ва ресурсов
        for (int i = 0; i < BoostsStore.Count; i++)
        {
            if (BoostsStore[i].Type == Type)
            {
                // Only an active boost is spent. Its Count drops by one, Active clears, one item
                // leaves Storage_.Equipment and an analytics event is logged.
                if (BoostsStore[i].Active)
                {
                    Boosts boost = BoostsStore[i];
                    boost.Count--;
                    BoostsStore[i] = boost;
                    boost.Active = false;
                    BoostsStore[i] = boost;

                    Storage_.Equipment.DecItem(Type, 1);

                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Бустеры", "Бустер использован", Type.ToString());

                }
                // This check runs whether or not the boost was active. Removing shifts the list,
                // so the loop stops right after; RemoveBoost also saves.
                if (BoostsStore[i].Count <= 0)
                {
                    RemoveBoost(Type);
                    break;
                }

            }
        }
        

        for (int i = 0; i < BoostsStore.Count; i++)
        {
            BoostInfo(BoostsStore[i]);
        }
        SaveBoostMassive();
    }

    public static void DecBoost(PersonResources.AvailibleResources Type, int count)
    {
        for (int i = 0; i < BoostsStore.Count; i++)
        {
            if (BoostsStore[i].Type == Type)
            {
                Boosts boost = BoostsStore[i];

                // For the axe, Defence is spent first. Example: with Count 2 and Defence 3, three
                // calls with count 1 leave Defence at 2, then 1, then 0. At 0, Count becomes 1,
                // Defence refills to 3 and one Axe leaves PersonResources.
                if(BoostsStore[i].Type != PersonResources.AvailibleResources.Axe)
                {
                    boost.Count -= count;
                } else
                {
                    Debug.Log(boost.Defence);
                    boost.Defence -= count;
                    Debug.Log(boost.Defence);
                    if (boost.Defence <= 0)
                    {
                        boost.Count -= count;
                        boost.Defence = 3;
                        PersonResources.DecResource(PersonResources.AvailibleResources.Axe, 1);
                    }
                }
               
                
                // Every matching call clears Active, whether or not Count dropped.
                boost.Active = false;

                
                BoostsStore[i] = boost;
                if (BoostsStore[i].Count <= 0)
                {
                    RemoveBoost(Type);
                    break;
                }
            }
        }
        

        for (int i = 0; i < BoostsStore.Count; i++)
        {
            BoostInfo(BoostsStore[i]);
        }
        SaveBoostMassive();
    }

    /// <summary>
    /// Maps a UI slot index to its boost type: 0 is Lance, 1 is Torch and 2 is Axe. Any other index
    /// yields Branches.
    /// </summary>
    public static PersonResources.AvailibleResources FieldIndexToBoost(int index)
    {   //используется в UIBoosts.cs в котором в боевом режиме обновляется UI в соответсвии с тем, есть ли там буст или нет



        PersonResources.AvailibleResources type = PersonResources.AvailibleResources.Branches;
        switch (index)
        {
            case 0:
                type = PersonResources.AvailibleResources.Lance;
                break;
            case 1:
                type = PersonResources.AvailibleResources.Torch;
                break;
            case 2:
                type = PersonResources.AvailibleResources.Axe;
                break;
        }

        return type;
    }

    /// <summary>
    /// Inverse of FieldIndexToBoost; a type without a slot gives -1.
    /// </summary>
    public static int BoostToFieldIndex(PersonResources.AvailibleResources type)
    {
        int index = -1;
        switch (type)
        {
            case PersonResources.AvailibleResources.Lance:
                index = 0;
                break;
            case PersonResources.AvailibleResources.Torch:
                index = 1;
                break;
            case PersonResources.AvailibleResources.Axe:
                index = 2;
                break;
        }

        return index;
    }

    public void ActivateBtn(int index)
    {   //Обработчик нажатий по кнопкам
        // Only slots 0 and 1 map to boosts here, so the axe slot cannot be toggled from this
        // handler. Any other index falls to Branches.
        PersonResources.AvailibleResources type = PersonResources.AvailibleResources.Branches;
        switch (index)
        {
            case 0:
                type = PersonResources.AvailibleResources.Lance;
                break;
            case 1:
                type = PersonResources.AvailibleResources.Torch;
                break;
        }

        if (BoostsStore != null)
        {
            for (int i = 0; i < BoostsStore.Count; i++)
            {
                // Toggles the pressed boost: an active one is switched off, and an inactive one is
                // switched on, which also switches off every other entry.
                if (BoostsStore[i].Type == type)
                {
                    if (BoostsStore[i].Active)
                    {
                        Debug.Log("Deact");
                        DectivateBoost(type);
                    }
                    else
                    {
                        Debug.Log("Act");
                        ActivateBoost(type);
                    }
                }
            }
        }
    }

    private static void SaveBoostMassive()
    {
        // Stores a length key plus Type, Count and Defence keys, each suffixed with the list
        // index. Active is not stored.
        PlayerPrefs.SetInt("BoostKeeper.boost.MassiveLength", BoostsStore.Count);
        for (int i = 0; i < BoostsStore.Count; i++)
        {
            PlayerPrefs.SetInt("BoostKeeper.boost.Type." + i, ((int)BoostsStore[i].Type)); //Тип
            PlayerPrefs.SetInt("BoostKeeper.boost.Count." + i, BoostsStore[i].Count);   //Кол-во
            PlayerPrefs.SetInt("BoostKeeper.boost.Defence." + i, BoostsStore[i].Defence);   //Прочность
        }
    }
    private void LoadBoostMassive()
    {
        if (BoostsStore == null)
        {
            BoostsStore = new List<Boosts>();
        }

        // Reads only up to the saved length, which defaults to 0, so a first run loads nothing.
        // Missing per-index keys read as 0, and every entry comes back with Active false.
        for (int i = 0; i < PlayerPrefs.GetInt("BoostKeeper.boost.MassiveLength", 0); i++)
        {
            Boosts boost = new Boosts();
            boost.Type = (PersonResources.AvailibleResources)PlayerPrefs.GetInt("BoostKeeper.boost.Type." + i, 0);
            boost.Count = PlayerPrefs.GetInt("BoostKeeper.boost.Count." + i, 0);
            boost.Defence = PlayerPrefs.GetInt("BoostKeeper.boost.Defence." + i, 0);

            BoostsStore.Add(boost);
        }
    }

}
