// Stand-in for the Android bridge (CallJavaManager: calls into the game's Java activity). There is no
// Java side here: every call is written, readable, to CallJavaManager.Calls, e.g. "SetPushSwitch(1)";
// Exit ends the application as the activity would.
using System.Collections.Generic;
using UnityEngine;

public class CallJavaManager
{
    public static CallJavaManager Instance = new CallJavaManager();

    /// <summary>The calls made, oldest first.</summary>
    public static List<string> Calls = new List<string>();

    static void Record(string call, params object[] args)
    {
        Calls.Add(call + "(" + string.Join(", ", args) + ")");
    }

    public void SplashOver()
    {
        Record("SplashOver");
    }

    public void SetPushSwitch(int open)
    {
        Record("SetPushSwitch", open);
    }

    public void SetPushTime(int id, long time, string title, string content)
    {
        Record("SetPushTime", id, time, title, content);
    }

    public void Exit()
    {
        Record("Exit");
        Application.Quit();
    }

    public void MoreGame()
    {
        Record("MoreGame");
    }

    public void More()
    {
        Record("More");
    }

    public void ShowBaiduPause()
    {
        Record("ShowBaiduPause");
    }

    public void DebugLog(string message, string tag, bool toast)
    {
        Record("DebugLog", message, tag, toast);
    }

    public string GetTDAppChannel()
    {
        Record("GetTDAppChannel");
        return "Default";
    }

    public string getVersionName()
    {
        Record("getVersionName");
        return Application.version;
    }
}
