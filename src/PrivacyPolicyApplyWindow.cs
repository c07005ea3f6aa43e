/*
 * Shows a privacy consent window that downloads the policy text from a list of endpoints, trying
 * each in turn, and records the player's accept or decline in PlayerPrefs. Awake either jumps to
 * the next scene when an answer is already stored or starts loading. The coroutine then moves two
 * flags, loading and loaded, and every change reaches the UI through SetInterfaceToCurrentState.
 * The checkbox handler gates the accept button, and ApplyPolicy or CancelPolicy store the answer,
 * hide the window and may load the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using PolicySimpleJSON;

public class PrivacyPolicyApplyWindow : MonoBehaviour
{
    [SerializeField] private GameObject Apply;
    [SerializeField] private GameObject Policy;
    [SerializeField] private GameObject Check;
    [SerializeField] private Text PolicyText;
    [SerializeField] private RectTransform Window;
    [SerializeField] private RectTransform Content;
    [SerializeField] private Text PolicyEnterText;
    [SerializeField] private Button PolicyEnterTextButton;
    [SerializeField] private Button ApplyButton;
    /// <summary>
    /// Appended to each endpoint URL with a trailing slash to form the request path.
    /// </summary>
    [SerializeField] private string NorvarixKey = "YOUR_APP_KEY";

    public bool EnableWindowScaling;
    [Header("If EnableWindowScaling true")]
    [SerializeField] private float ChangedSizeH;
    [SerializeField] private float WindowY;

    /// <summary>
    /// Public so the look window can delete it; either this key or the cancel key holding 1 counts
    /// as an answered prompt.
    /// </summary>
    public const string PrefsKeyAppear = "PrivacyPolicyApplyWindow.Appear";
    private const string PrefsKeyCancel = "PrivacyPolicyApplyWindow.Cancel";

    private bool isPoliticsLoaded = false;
    private bool isPoliticsLoading = false;
    public float FontCoefficient = 2;

    string PolicyTextReceived = string.Empty;

    private bool toogleValue = false;

    public bool Test;

    public bool TestOffOnCompile = true;

    /// <summary>
    /// Tried in order; CurrentUrl indexes this array and advances only after a failed request or an
    /// unparseable reply.
    /// </summary>
    string[] Urls = new string[] { "http://privacy-api.example/api/privacy/", "http://privacy-text.example/privacy_text.php/" };

    [Header("Next Scene Load")]
    public bool LoadNextSceneOn = false;
    public string NextScene;

    private void Awake()
    {
        if (LoadNextSceneOn)
        {
            // A stored answer of either kind skips this window, and the return also skips Init, so
            // no download starts.
            if (PlayerPrefs.GetInt(PrefsKeyAppear, 0) == 1 || PlayerPrefs.GetInt(PrefsKeyCancel, 0) == 1)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(NextScene);
                return;
            }
        }
            Init();
        // Unity calls OnEnable after Awake, so with this flag set, stored answers hide the window
        // there.
        if (TestOffOnCompile)
            Test = false;
    }

    private void OnEnable()
    {
        if (!Test)
        {
            // Unless testing, an already answered prompt hides the window each time it is enabled.
            if (PlayerPrefs.GetInt(PrefsKeyAppear, 0) == 1 || PlayerPrefs.GetInt(PrefsKeyCancel, 0) == 1)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The next scene loads only when the option is on and a scene name is given.
    /// </summary>
    public void ApplyPolicy()
    {
        PlayerPrefs.SetInt(PrefsKeyAppear, 1);
        gameObject.SetActive(false);
        if (LoadNextSceneOn && !NextScene.Equals(string.Empty))
            UnityEngine.SceneManagement.SceneManager.LoadScene(NextScene);
    }

    public void CancelPolicy()
    {
        // Declining stores the cancel key, which GetNonPersonilized later reports as true.
        PlayerPrefs.SetInt(PrefsKeyCancel, 1);
        gameObject.SetActive(false);

        if (LoadNextSceneOn && !NextScene.Equals(string.Empty))
            UnityEngine.SceneManagement.SceneManager.LoadScene(NextScene);
    }

    /// <summary>
    /// Retries only while no load has finished; once every endpoint has failed the loaded flag is
    /// already true, so this does nothing.
    /// </summary>
    public void CheckConnection()
    {
        if (!isPoliticsLoaded)
            Init();
    }

    /// <summary>
    /// Collapsing both anchors to the centre makes sizeDelta the absolute size, so height becomes
    /// ChangedSizeH and vertical position WindowY while width and x stay as they were.
    /// </summary>
    public void ChangeWindowSize()
    {
        if (EnableWindowScaling)
        {
            if (Window != null)
            {
                Window.anchorMax = new Vector2(0.5f, 0.5f);
                Window.anchorMin = new Vector2(0.5f, 0.5f);

                Window.sizeDelta = new Vector2(Window.sizeDelta.x, ChangedSizeH);
                Window.anchoredPosition = new Vector2(Window.anchoredPosition.x, WindowY);
            }
        }
    }

    /// <summary>
    /// Marks loading and refreshes the UI before the coroutine starts, so the loading message shows
    /// during the request.
    /// </summary>
    void Init()
    {
        isPoliticsLoading = true;
        SetInterfaceToCurrentState();
        LoadPolicyText();
    }

    void LoadPolicyText()
    {
        Debug.Log("Called");
        StartCoroutine(_LoadPolicyText());
    }

    /// <summary>
    /// Index of the endpoint being tried; it is never reset.
    /// </summary>
    int CurrentUrl = 0;

    UnityWebRequest www = null;
    IEnumerator _LoadPolicyText()
    {

        string url = NorvarixKey;
        url = Urls[CurrentUrl] + NorvarixKey + "/";
        www = UnityWebRequest.Get(url);
        // Timeout is in seconds, so each endpoint gets two seconds before it counts as failed.
        www.timeout = 2;

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            www.Dispose();

            isPoliticsLoading = false;
            SetInterfaceToCurrentState();
            // Init starts a fresh coroutine for the next endpoint; with two URLs, a failure at
            // index 0 retries index 1, and a failure there makes CurrentUrl 2, ending the chain.
            CurrentUrl++;

            if (CurrentUrl < Urls.Length)
            {
                Init();
            }
            else
            {
                // With every endpoint failed the window still switches to the loaded state,
                // showing Apply and Policy without setting the policy text.
                isPoliticsLoaded = true;
                isPoliticsLoading = false;
                SetInterfaceToCurrentState();
            }
        }
        else
        {
            Debug.Log(url);
            Debug.Log(www.downloadHandler.text);

            JSONNode ParseNode;
            // A reply that throws while parsing is treated like a null result and falls through to
            // the next endpoint.
            try
            {
                ParseNode = JSON.Parse(www.downloadHandler.text);
            }
            catch (System.Exception e)
            {
                ParseNode = null;
                Debug.Log(e.StackTrace);
            }
            www.Dispose();


            if (ParseNode != null)
            {
                // Reads the privacy field of the JSON object as the policy text.
                PolicyTextReceived = ParseNode["privacy"];

                if (PolicyText != null)
                {
                    PolicyText.text = PolicyTextReceived;

                    isPoliticsLoaded = true;
                    isPoliticsLoading = false;
                    SetInterfaceToCurrentState();
                }
            }
            else
            {
                isPoliticsLoading = false;
                SetInterfaceToCurrentState();
                CurrentUrl++;

                if (CurrentUrl < Urls.Length)
                {
                    Init();
                }
                else
                {
                    isPoliticsLoaded = true;
                    isPoliticsLoading = false;
                    SetInterfaceToCurrentState();
                }
            }
        }
    }

    void SetInterfaceToCurrentState()
    {
        // The loaded branch enables the policy button but leaves ApplyButton to CheckBoxChanged;
        // the other branch disables both.
        if (isPoliticsLoaded)
        {
            PolicyEnterText.text = PrivacyLocalizator.GetTextValue("PrivacyPolicy.PolicyText");
            PolicyEnterTextButton.interactable = true;

            Apply.SetActive(true);
            Check.SetActive(false);
            Policy.SetActive(true);
        }
        else
        {
            PolicyEnterText.text = PrivacyLocalizator.GetTextValue("PrivacyPolicy.LostIntenetConnection");
            PolicyEnterTextButton.interactable = false;
            ApplyButton.interactable = false;

            Apply.SetActive(false);
            Check.SetActive(true);
            Policy.SetActive(false);
        }

        // Checked last, so the loading message and hidden panels override either branch above;
        // Init sets loading with loaded false, giving this state during a request.
        if (isPoliticsLoading)
        {
            PolicyEnterText.text = PrivacyLocalizator.GetTextValue("PrivacyPolicy.Loading");
            PolicyEnterTextButton.interactable = false;
            ApplyButton.interactable = false;

            Apply.SetActive(false);
            Check.SetActive(true);
            Policy.SetActive(false);
        }
    }

    /// <summary>
    /// Flips the remembered checkbox state and mirrors it on the accept button: the first call
    /// enables it, the second disables it.
    /// </summary>
    public void CheckBoxChanged()
    {
        if (toogleValue == true)
        {
            ApplyButton.interactable = false;
            toogleValue = false;
        }
        else
        {
            ApplyButton.interactable = true;
            toogleValue = true;
        }
    }

    /// <summary>
    /// Static so callers need no instance; returns true only when the cancel key holds 1, as it
    /// does after CancelPolicy.
    /// </summary>
    public static bool GetNonPersonilized()
    {
        Debug.Log("GetNonPersonilized " + (PlayerPrefs.GetInt(PrefsKeyCancel, 0) == 1 ? true : false));
        return PlayerPrefs.GetInt(PrefsKeyCancel, 0) == 1 ? true :false;
    }
}
