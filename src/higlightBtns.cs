/*
 * Shows a star rating on a level button by swapping sprites on a row of star images. HiglightOn
 * gives the first btnNumber stars secondState and leaves the rest as firstState, and HiglightOff
 * puts every star back to firstState. Each star needs an Image component for the sprite assignment
 * to work.
 */
using UnityEngine;
using UnityEngine.UI;

public class higlightBtns : MonoBehaviour
{
    /// <summary>
    /// Подсветка левелов
    /// </summary>
    public int btnNumber = new int();
    public Sprite firstState;
    public Sprite secondState;
    /// <summary>
    /// HiglightOn indexes stars 0 to 4, so the array needs at least five entries; HiglightOff walks
    /// however many are assigned.
    /// </summary>
    public GameObject[] stars; 


        public void HiglightOn()
        {
            // btnNumber N lights stars 0 to N-1: 3 gives secondState on stars 0, 1 and 2 and
            // firstState on 3 and 4. Values outside 1 to 5 match no case and leave every sprite as
            // it was.
            switch (btnNumber)
            {
                case 1:
                    {
                        stars[0].GetComponent<Image>().sprite = secondState;
                        stars[1].GetComponent<Image>().sprite = firstState;
                        stars[2].GetComponent<Image>().sprite = firstState;
                        stars[3].GetComponent<Image>().sprite = firstState;
                        stars[4].GetComponent<Image>().sprite = firstState;
                        break;
                    }
                case 2:
                    {
                        stars[0].GetComponent<Image>().sprite = secondState;
                        stars[1].GetComponent<Image>().sprite = secondState;
                        stars[2].GetComponent<Image>().sprite = firstState;
                        stars[3].GetComponent<Image>().sprite = firstState;
                        stars[4].GetComponent<Image>().sprite = firstState;
                        break;
                    }
                case 3:
                    {
                        stars[0].GetComponent<Image>().sprite = secondState;
                        stars[1].GetComponent<Image>().sprite = secondState;
                        stars[2].GetComponent<Image>().sprite = secondState;
                        stars[3].GetComponent<Image>().sprite = firstState;
                        stars[4].GetComponent<Image>().sprite = firstState;
                        break;
                    }
                case 4:
                    {
                        stars[0].GetComponent<Image>().sprite = secondState;
                        stars[1].GetComponent<Image>().sprite = secondState;
                        stars[2].GetComponent<Image>().sprite = secondState;
                        stars[3].GetComponent<Image>().sprite = secondState;
                        stars[4].GetComponent<Image>().sprite = firstState;
                        break;
                    }
                case 5:
                    {
                        stars[0].GetComponent<Image>().sprite = secondState;
                        stars[1].GetComponent<Image>().sprite = secondState;
                        stars[2].GetComponent<Image>().sprite = secondState;
                        stars[3].GetComponent<Image>().sprite = secondState;
                        stars[4].GetComponent<Image>().sprite = secondState;
                        break;
                    }
            }
        }

    public void HiglightOff()
    {
        // Every star returns to firstState, including any star beyond the fifth.
        foreach (GameObject star in stars)
        {
            star.GetComponent<Image>().sprite = firstState;
        }
       
    }
}
