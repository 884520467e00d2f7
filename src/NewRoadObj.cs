/*
 * Sets the 3D node for one level: hidden for index 0 or below, otherwise one of four markers
 * chosen by whether the level is ahead or completed and whether CsvUtils reports a reward, with a
 * lock on levels past the current one.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class NewRoadObj : MonoBehaviour 
{

    public GameObject reward0;
    public GameObject reward1;
    public GameObject level0;
    public GameObject level1;

    public GameObject lockObj;

    public void Set(int index, int nowLevel)
    {

        if (index <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        // Every marker is cleared first so a recycled node shows only its new state.
        reward0.SetActive(false);
        reward1.SetActive(false);
        level0.SetActive(false);
        level1.SetActive(false);
        lockObj.SetActive(false);
        if (index >= nowLevel)
        {
            if (index > nowLevel)
            {
                lockObj.SetActive(true);
            }
            if (CsvUtils.IsHaveReward(false, index))
            {
                reward0.SetActive(true);
            }
            else
            {
                level0.SetActive(true);
            }

        }
        else
        {
            if (CsvUtils.IsHaveReward(true, index))
            {
                reward1.SetActive(true);
            }
            else
            {
                level1.SetActive(true);
            }
        }


    }

}
