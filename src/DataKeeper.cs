/*
 * Stores quest completion flags and exit dates in PlayerPrefs. DeltaAsume turns the time spent
 * away into energy through PersonState. Quest flags are saved as the strings "true" and "false".
 * Exit dates are NISTTime dates stored under each ParametrsForSave name and read back to count the
 * seconds elapsed.
 */
using UnityEngine;

//This class will save necessary values in game
public class DataKeeper : MonoBehaviour {

    //Enum for save type
    public enum ParametrsForSave {Energy, Hunger, Dry};

    //Enum for quest data
    public enum SaveQuestsData {BuildFire, BuildHut, BuildPalisade, BuildRaft, BleedQuest, PosionQuest, AirplaneQuest, MountainQuest};

    //This method is to save quest progress
    public static void SaveQuestData(SaveQuestsData data, bool complete)
    {
        //if bool value is true, so we will save it
        if (complete)
            PlayerPrefs.SetString("SaveQuestsData." + data.ToString(), "true");
        else
            //else save false
            PlayerPrefs.SetString("SaveQuestsData." + data.ToString(), "false");
    }

    //This method is to load quest progress
    private static bool LoadQuestData(SaveQuestsData data)
    {
        // Only the exact string "true" counts as complete. A missing key reads as "false".
        bool value = false;
        //if value after load is true, we will return it
        if (PlayerPrefs.GetString("SaveQuestsData." + data.ToString(), "false").Equals("true"))
            value = true;
        //else return default value, that is false
        return value;
    }

    //Method from PersonState for save values
    public static void SaveOutDate(ParametrsForSave parametr)
    {
        //Get NIST time
        string data = NISTTime.GetNISTDate().ToString();
        //Save date to PlayerPrefs
        PlayerPrefs.SetString("ParametrsForSave." + parametr.ToString(), data);
        // The exit date is written first, and then PersonState.SaveAllState runs, so every call
        // also saves the person's full state.
        PersonState.SaveAllState();
    }

    //Method for saving delta from last exit
    public static void DeltaAsume(ParametrsForSave parametr, double coeff = 1)
    {
        //Getting date from PlayerPrefs
        string outData = PlayerPrefs.GetString("ParametrsForSave." + parametr.ToString(), "");
        //if string is not empty
        if (!outData.Equals(""))
        {
            //Simple parsing for date
            System.DateTime oldData;
            // If parsing fails, the time away is not counted.
            if (!System.DateTime.TryParse(outData, out oldData))
                return;
            // The saved date is removed, so the time away counts once.
            PlayerPrefs.DeleteKey("ParametrsForSave." + parametr.ToString());
            //Calculated delta
            double deltaSeconds = (NISTTime.GetNISTDate() - oldData).TotalSeconds;
            // This if has no braces, so it controls the whole switch: a negative gap skips every
            // case.
            if (deltaSeconds >= 0)

            //Parametrs for save data connection
            switch (parametr)
            {
                // Dry and Hunger still read the date and compute the gap, but nothing uses the
                // result.
                case ParametrsForSave.Dry:
                    break;
                // Energy gains deltaSeconds / coeff, truncated to an int. For example, 3600 s with
                // coeff 60 adds 60, and 59 s with coeff 60 adds 0.
                case ParametrsForSave.Energy:
                    //It's for add energy * some divider by this we will mark how much incremented/decremented energy bar
                    PersonState.AddEnergy((int)(deltaSeconds / coeff));
                    break;
                case ParametrsForSave.Hunger:
                    break;
                default:
                    break;
            }
        }
    }
}
