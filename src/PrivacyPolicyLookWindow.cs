/*
 * Shows the privacy policy for reading, loading its text with the same endpoint fallback chain as
 * the consent window: each failure advances CurrentUrl and restarts the coroutine until a reply
 * parses or all endpoints fail. Two flags, loading and loaded, decide whether the status text or
 * the policy container is visible. DeniedPolicy withdraws consent by clearing the consent window's
 * accept key, then quits or reloads the first scene.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using PolicySimpleJSON;

public class PrivacyPolicyLookWindow : MonoBehaviour
{
    [SerializeField] private GameObject PolicyContainer;
    [SerializeField] private Text PolicyText;
    [SerializeField] private Text PolicyEnterText;
    [SerializeField] private string NorvarixKey = "YOUR_APP_KEY";

    [Header("Denied Parametr Window")]
    public AppBehaviour AppBehaviourAfterDenied;
    /// <summary>
    /// Selects what DeniedPolicy does after clearing consent.
    /// </summary>
    public enum AppBehaviour { Quit, Reload }

    private bool isPoliticsLoaded = false;
    private bool isPoliticsLoading = false;
    public float FontCoefficient = 2;

    string PolicyTextReceived = string.Empty;

    private bool toogleValue = false;

    public bool Test;

    public bool TestOffOnCompile = true;

    string[] Urls = new string[] {"http://privacy-api.example/api/privacy/", "http://privacy-text.example/privacy_text.php/" };

    /// <summary>
    /// Unlike the consent window, loading starts on every Awake without checking stored answers.
    /// </summary>
    private void Awake()
    {
        Init();
        if(TestOffOnCompile)
            Test = false;
    }

    public void DeniedPolicy()
    {
        // Once this key is gone, the consent window treats the prompt as unanswered unless its
        // cancel key is set.
        PlayerPrefs.DeleteKey(PrivacyPolicyApplyWindow.PrefsKeyAppear);

        if(AppBehaviourAfterDenied == AppBehaviour.Quit)
        {
            Application.Quit();
        }
        else if (AppBehaviourAfterDenied == AppBehaviour.Reload)
        {
            // Build index 0, the first scene in the build settings.
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
    }

    public void CheckConnection()
    {
        // Retries only while nothing has finished loading.
        if (!isPoliticsLoaded)
            Init();
    }

    void Init()
    {
        isPoliticsLoading = true;
        SetInterfaceToCurrentState();
        LoadPolicyText();
    }
    
    void LoadPolicyText()
    {
        StartCoroutine(_LoadPolicyText());
    }

    int CurrentUrl = 0;

    UnityWebRequest www = null;
    IEnumerator _LoadPolicyText()
    {

        string url = NorvarixKey;
        // Request path is the current endpoint, the app key and a trailing slash; the timeout is
        // two seconds.
        url = Urls[CurrentUrl] + NorvarixKey + "/";
        www = UnityWebRequest.Get(url);
        www.timeout = 2;

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            www.Dispose();

            isPoliticsLoading = false;
            SetInterfaceToCurrentState();
            // The next endpoint is tried through Init; after the last one fails, the window shows
            // the container anyway.
            CurrentUrl++;

            if(CurrentUrl < Urls.Length)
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
        else
        {
            Debug.Log(url);
            Debug.Log(www.downloadHandler.text);

            JSONNode ParseNode;
            // A parse exception counts as a failure and falls through to the next endpoint.
            try
            {
                ParseNode = JSON.Parse(www.downloadHandler.text);
            } catch (System.Exception e)
            {
                ParseNode = null;
                Debug.Log(e.StackTrace);
            }
            www.Dispose();


            if (ParseNode != null)
            {
                PolicyTextReceived = ParseNode["privacy"];

                if(PolicyText != null)
                {
                    PolicyText.text = PolicyTextReceived;

                    isPoliticsLoaded = true;
                    isPoliticsLoading = false;
                    SetInterfaceToCurrentState();
                }
            } else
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
        // When loaded, the status text is hidden outright instead of being given a message.
        if (isPoliticsLoaded)
        {
            PolicyEnterText.gameObject.SetActive(false);
            PolicyContainer.SetActive(true);
        }
        else
        {
            PolicyEnterText.text = PrivacyLocalizator.GetTextValue("PrivacyPolicy.LostIntenetConnection");
            PolicyContainer.SetActive(false);
        }

        // Applied last, so the loading message overrides the branch above while a request runs.
        if (isPoliticsLoading)
        {
            PolicyEnterText.text = PrivacyLocalizator.GetTextValue("PrivacyPolicy.Loading");
            PolicyContainer.SetActive(false);
        }
    }
}
