/*
 * Shows zero to three stars to match the saved campLevel, which it reads from PlayerPrefs every
 * frame. Each star count is laid out once, and its appear flag stops the layout from being redone
 * each frame. Entering one count clears the other flags, so changing back to an earlier count lays
 * it out again.
 */
using UnityEngine;

public class starsLevel : MonoBehaviour
{
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public bool appear1;
    public bool appear2;
    public bool appear3;



    // Update is called once per frame
    void Update()
    {
        // Level 0 hides every star and clears all flags; values above 3 or below 0 leave the stars
        // as they are.
        if(PlayerPrefs.GetInt("campLevel", 0) == 0)
        {
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);
            appear1 = false;
            appear2 = false;
            appear3 = false;

        }
        // Clearing all three stars first removes whatever the previous level showed.
        if (PlayerPrefs.GetInt("campLevel", 0) == 1 && !appear1)
        {
            appear2 = false;
            appear3 = false;
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);

            star1.SetActive(true);
            star1.GetComponent<RectTransform>().anchoredPosition = new Vector2(169.5f, 0f);
            appear1 = true;
        }
        if (PlayerPrefs.GetInt("campLevel", 0) == 2 && !appear2)
        {
            appear1 = false;
            appear3 = false;
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);

            star1.SetActive(true);
            star2.SetActive(true);
            // Two stars sit at x = 122 and -122, while a single star sits at 169.5.
            star1.GetComponent<RectTransform>().anchoredPosition = new Vector2(122f, 0f);
            star2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-122f, 0f);
            appear2 = true;
        }
        if (PlayerPrefs.GetInt("campLevel", 0) == 3 && !appear3)
        {
            appear1 = false;
            appear2 = false;
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);

            // Level 3 shows all three stars, at x = 80, -169.5 and -80.
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            star1.GetComponent<RectTransform>().anchoredPosition = new Vector2(80f, 0f);
            star2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-169.5f, 0f);
            star3.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80f, 0f);
            appear3 = true;
        }
    }
}
