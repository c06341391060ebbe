/*
 * Reports Unity errors and exceptions as exception events through the UmengEventStatistics
 * singleton, and accepts Android error text for the same report. Awake registers OnLog as Unity's
 * log callback.
 */
using System;
using UnityEngine;

public class GlobalExceptionCollect : MonoBehaviour
{
    void Awake()
    {
        Application.RegisterLogCallback(OnLog);
    }

    void OnLog(string message, string stacktrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
            // Newlines are stripped from both strings before they are sent as event fields.
            message = message.Replace("\n", string.Empty);
            stacktrace = stacktrace.Replace("\n", string.Empty);
            Singleton<UmengEventStatistics>.Instance.EventException("unity global catch", message, stacktrace);
            if (type == LogType.Exception)
                Debuger.LogError(stacktrace);
        }
    }


    public void OnExceptionSend(string strParam)
    {
        Debuger.LogError(strParam);
        Singleton<UmengEventStatistics>.Instance.EventException("android global catch", "android", strParam);
    }
}
