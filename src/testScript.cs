/*
 * Acts as a tuning panel for a GridScript. Each frame it writes the grid's height, width, figure
 * count and time limit into four text objects. Each public method changes one of those values and
 * saves it to PlayerPrefs under the field's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class testScript : MonoBehaviour {
    public GameObject[] parametrs;
    public GameObject grid;

    // Update is called once per frame
    void Update () {
        // parametrs needs at least four entries with Text components: 0 for height, 1 for width, 2
        // for figure count and 3 for time limit.
        parametrs[0].GetComponent<Text>().text = grid.GetComponent<GridScript>().height.ToString();
        parametrs[1].GetComponent<Text>().text = grid.GetComponent<GridScript>().width.ToString();
        parametrs[2].GetComponent<Text>().text = grid.GetComponent<GridScript>().figuresCount.ToString();
        parametrs[3].GetComponent<Text>().text = grid.GetComponent<GridScript>().timeLimit.ToString();
    }

    public void increaseParametrH()
    {
        grid.GetComponent<GridScript>().height++;
        PlayerPrefs.SetInt("height", grid.GetComponent<GridScript>().height);
    }
    public void decreaseParametrH()
    {
        grid.GetComponent<GridScript>().height--;
        PlayerPrefs.SetInt("height", grid.GetComponent<GridScript>().height);
    }
    public void increaseParametrW()
    {
        grid.GetComponent<GridScript>().width++;
        PlayerPrefs.SetInt("width", grid.GetComponent<GridScript>().width);
    }
    public void decreaseParametrW()
    {
        grid.GetComponent<GridScript>().width--;
        PlayerPrefs.SetInt("width", grid.GetComponent<GridScript>().width);
    }
    public void increaseParametrС()
    {
        grid.GetComponent<GridScript>().figuresCount++;
        PlayerPrefs.SetInt("figuresCount", grid.GetComponent<GridScript>().figuresCount);
    }
    public void decreaseParametrС()
    {
        grid.GetComponent<GridScript>().figuresCount--;
        PlayerPrefs.SetInt("figuresCount", grid.GetComponent<GridScript>().figuresCount);
    }
    /// <summary>
    /// The time limit moves in steps of 5, so from 30 one press gives 35 and saves 35 under
    /// "timeLimit"; the other three values move by 1.
    /// </summary>
    public void increaseParametrT()
    {
        grid.GetComponent<GridScript>().timeLimit += 5;
        PlayerPrefs.SetInt("timeLimit", grid.GetComponent<GridScript>().timeLimit);
    }
    public void decreaseParametrT()
    {
        grid.GetComponent<GridScript>().timeLimit -= 5;
        PlayerPrefs.SetInt("timeLimit", grid.GetComponent<GridScript>().timeLimit);
    }


}
