/*
 * Mirrors Unity log messages in an on-screen panel that can be toggled. HandleLog, registered
 * while the component is enabled, appends each message (and an exception's stack trace) to a
 * static queue, trims it and rebuilds one display string. OnGUI draws that string over the left
 * third of the screen, with Hide, Show and Clear buttons on the right.
 */
using System.Collections;
using UnityEngine;

public class DebugLogAdv : MonoBehaviour
{
    protected static DebugLogAdv instance;

    Vector2 scrollPos;

    public string output = string.Empty;
    public string stack = string.Empty;
    private static string myLog = string.Empty;
    private static Queue myLogQueue = new Queue();

    private bool hidden = true;

    protected int _maxLines = 30;

    public static DebugLogAdv Instance
    {
        get
        {
            if (instance == null)
            {
                // The lazily created host object survives scene loads, so one logger persists for
                // the whole session.
                GameObject oh = new GameObject("DebugLogAdv");
                instance = oh.AddComponent<DebugLogAdv>();
                DontDestroyOnLoad(oh);
            }
            return instance;
        }
    }

    public void Init(int maxLines)
    {
        _maxLines = maxLines;
    }

    public void Init()
    {

    }

    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }

    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;

        string newString = "\n [" + type + "] : " + output;
        myLogQueue.Enqueue(newString);
        if (type == LogType.Exception)
        {
            newString = ("\n" + stackTrace);
            myLogQueue.Enqueue(newString);
        }

        // The limit counts queue entries, not text lines; an exception uses two entries, its
        // message and its stack trace.
        while (myLogQueue.Count > _maxLines)
            myLogQueue.Dequeue();

        // The whole string is rebuilt on every message, so its cost grows with _maxLines.
        myLog = string.Empty;
        foreach (string mylog in myLogQueue)
        {
            myLog += mylog;
        }
    }

    void OnGUI()
    {
        if (!hidden)
        {
            GUI.TextArea(new Rect(0, 0, Screen.width / 3, Screen.height), myLog);

            if (GUI.Button(new Rect(Screen.width - 100, 10, 80, 20), "Hide"))
                hide(true);
            if (GUI.Button(new Rect(Screen.width - 100, 40, 80, 20), "Clear"))
            {
                myLog = string.Empty;
                while (myLogQueue.Count > 0)
                    myLogQueue.Dequeue();
            }
        }
        else
        {
            if (GUI.Button(new Rect(Screen.width - 100, 10, 80, 20), "Show"))
                hide(false);
        }
    }

	public void hide(bool shouldHide)
	{
		hidden = shouldHide;
	}
}
