/*
 * Shows a toggle on level 10 when hero 4 is absent and the count stored under ShiYongWFZ (default
 * 3) is positive; each toggle saves its state under ShiYongWFZF, and otherwise that key is saved
 * as false.
 */
using UnityEngine;

public class ShiYongWFZ : MonoBehaviour
{
    public UILabel countLeft;
    public bool selectFlag;
    public GameObject selectGameObject;

    public void InitData(LevelData levelData)
    {
        int a = GameRunningData.LoadData<int>(Pref_Key.ShiYongWFZ.ToString(), 3);
        if (!Util.IsHaveHero(4) && levelData.Id == 10 && a > 0)
        {
            gameObject.SetActive(true);
            countLeft.text = a.ToString();
            // Starts selected, so the saved flag is true as soon as the toggle appears.
            selectFlag = true;
            UpdateButton();
        }
        else
        {
            gameObject.SetActive(false);
            GameRunningData.SaveData(Pref_Key.ShiYongWFZF.ToString(), false);
        }
    }

    private void UpdateButton()
    {
        selectGameObject.SetActive(selectFlag);
        GameRunningData.SaveData(Pref_Key.ShiYongWFZF.ToString(), selectFlag);
    }

    private void OnClick()
    {
        // Flipping goes through UpdateButton so the check mark and saved value stay in step.
        selectFlag = !selectFlag;
        UpdateButton();
    }
}
