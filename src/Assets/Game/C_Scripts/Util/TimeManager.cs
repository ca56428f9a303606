/*
 * Groups small static helpers: access to Unity's time scale, an adjustable clock and text file
 * I/O. ServerTime stores only an offset from the machine clock, so after SetTime every GetTime is
 * shifted by the same amount while time keeps running.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary> 游戏速度（暂停、慢动作） </summary>
public class TimeManager
{
    public static float GetTimeScale()
    {
        return Time.timeScale;
    }

    public static void SetTimeScale(float timeScale)
    {
        // A timeScale of 0 stops scaled time, and values below 1 slow it down.
        Time.timeScale = timeScale;
    }
}

/// <summary> 倒计时用的时钟：本机时间（测试可以设定当前时间） </summary>
public class ServerTime
{
    static ServerTime m_pIns = null;

    public static ServerTime Instance
    {
        get
        {
            if (m_pIns == null)
                m_pIns = new ServerTime();
            return m_pIns;
        }
    }

    TimeSpan offset = TimeSpan.Zero;

    /// <summary> 当前时间；isServer 为 false 时也是本机时间 </summary>
    public DateTime GetTime(bool isServer = true)
    {
        return DateTime.Now + offset;
    }

    public void SetTime(DateTime now)
    {
        // Example: setting a time one hour ahead stores +1h, and from then on GetTime returns the
        // machine time plus one hour.
        offset = now - DateTime.Now;
    }
}

/// <summary> 读写文本文件 </summary>
public class MemoryTools
{
    public static string ReadFile(string path)
    {
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    /// <summary> cover 时覆盖原文件，否则追加（没有的目录先建好） </summary>
    public static void WriteFile(string path, string content, bool cover)
    {
        // GetFullPath resolves a relative path first, so GetDirectoryName never gets a bare file
        // name; CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        if (cover)
            File.WriteAllText(path, content);
        else
            File.AppendAllText(path, content);
    }
}
