/*
 * Shows goObj whenever a SHOW_GO broadcast arrives while this component is enabled, and plays a
 * sound with it. The object stays visible for 2 seconds and then hides. A 6-second cooldown then
 * blocks further shows, so consecutive shows are about 8 seconds apart.
 */
using UnityEngine;
using Broadcast;

public class BattleGo : MonoBehaviour
{
    private float coolDownTime;
    private float coolDownTimeTemp;

    private float stayTime;
    private float stayTimeTemp;

    public GameObject goObj;

    void Start()
    {
        goObj.SetActive(false);
    }

    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.SHOW_GO.ToString(), ShowGo);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SHOW_GO.ToString(), ShowGo);
    }

    public void ShowGo()
    {
        if (goObj.activeSelf)
        {
            return;
        }

        // The cooldown only counts down after the stay period ends, in Update.
        if (coolDownTimeTemp > 0)
        {
            return;
        }

        goObj.SetActive(true);
        AudioManager.PlaySound(AudioManager.GoFilePath, 0.1f, 1);

        stayTime = 2f;
        stayTimeTemp = stayTime;

        coolDownTime = 6f;
        coolDownTimeTemp = coolDownTime;
    }

    /// <summary>
    /// Clears only the cooldown, so the next ShowGo works at once; it does not deactivate goObj.
    /// </summary>
    public void HideGo()
    {
        coolDownTimeTemp = 0;
    }

    void Update()
    {
        if (stayTimeTemp > 0)
        {
            stayTimeTemp -= Time.deltaTime;
        }
        else
        {
            // Runs every frame once stay time is spent, so the object is kept hidden.
            goObj.SetActive(false);

            if(coolDownTimeTemp > 0)
            {
                coolDownTimeTemp -= Time.deltaTime;
            }
        }
    }
}
