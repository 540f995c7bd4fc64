/*
 * Sends analytics events through Facade.TrackEvent and samples the frame rate for them. The static
 * LogEvent helpers wrap data in a dictionary, and the character and photo helpers fill it with the
 * names of the loaded character, its hair and its clothes. Start begins sampling: after a
 * one-second wait, Update averages the real frame rate over half-second windows of game time,
 * stores each rounded result and tracks the lowest one. When the application pauses, the average
 * of the stored results and the lowest result are sent.
 */
using System.Collections.Generic;
using UnityEngine;
using TelvelixGrowTool;

public class MixpanelEventTracking : SingleBehaviour<MixpanelEventTracking>
{
    bool _logFPS;
    float _timeCalledToStartLog;
    float _FPSaccumulatedFpsOverInterval;
    int _FPSframesOverInterval;
    float _FPSnextInterval;
    float _logWaitToStart = 1f;
    float _FPSupdateInterval = 0.5f;
    List<int> _fpsLog = new List<int>();
    /// <summary>
    /// Starts at 60, so the reported lowest value stays 60 unless some window averages below it.
    /// </summary>
    int _lowestFPS = 60;

    /// <summary>
    /// Helper function to call track a simple Event with data. 
    /// </summary>
    public static void LogEvent(string eventName, Dictionary<string, object> data)
    {
        Facade.TrackEvent(eventName, data, true);
    }

    public static void LogEvent(string eventName, string dataName, object obj)
    {
        Facade.TrackEvent(eventName, new Dictionary<string, object>() {
            {dataName, obj }
        }, true);
    }

    public static void LogCharacterSelected()
    {
        string character = CharacterManager.characterToLoadPrefab.name;
        string hair = CharacterManager.characterVariationToLoad.hairVariation != null ? CharacterManager.characterVariationToLoad.hairVariation.name : "None";

        LogEvent("Character Selected", new Dictionary<string, object>() {
            { "Character Name", character },
            { "Hair Name", hair }
        });
    }

    public static void LogPhotoTaken()
    {
        string character = CharacterManager.characterToLoadPrefab.name;

        var cloth = RootBehaviour<Game>.Instance.characterManager.characterInstance.characterClothes.GetCloth();
        string clothName = cloth != null ? cloth.name : "NullCloth";

        LogEvent("Photo Taken", new Dictionary<string, object>()
        {
            { "Character Name", character },
            { "Clothes Name", clothName }
        });
    }

    public static void LogMedianFPS()
    {
        LogEvent("Performance-FPS-Median", "Session Median FPS", GetMedianFPS());
    }

    public static void LogLowestFPS()
    {
        if (RootBehaviour<Game>.Instance != null)
        {
            // The lowest value is sent as text with the selected tool type appended, and only when
            // a Game instance exists.
            LogEvent("Performance-FPS-Lowest", "Session Lowest FPS",
                GetLowestFPS() + " " +
                RootBehaviour<Game>.Instance.toolManager.selectedTool.type.ToString()
                );
        }
    }

    public static void StartFPSLog()
    {
        SingleBehaviour<MixpanelEventTracking>.Instance._StartFPSLog(1f);
    }

    public static void StopFPSLog()
    {
        SingleBehaviour<MixpanelEventTracking>.Instance._StopFPSLog();
    }

    public static int GetLowestFPS()
    {
        return SingleBehaviour<MixpanelEventTracking>.Instance._lowestFPS;
    }

    public static int GetMedianFPS()
    {
        return SingleBehaviour<MixpanelEventTracking>.Instance._GetMedianFPS();
    }

    private void _StartFPSLog(float waitToStartTime = 1)
    {
        _logWaitToStart = waitToStartTime;
        _timeCalledToStartLog = Time.time;
        _FPSnextInterval = _FPSupdateInterval;
        _logFPS = true;
    }

    private void _StopFPSLog()
    {
        _logFPS = false;
    }

    /// <summary>
    /// Returns the integer mean of every stored window, or 0 when there are none; e.g. 30, 60 and
    /// 61 give 151 / 3 = 50.
    /// </summary>
    int _GetMedianFPS()
    {
        if (_fpsLog == null || _fpsLog.Count == 0)
            return 0;

        int total = 0;

        for (int i = 0; i < _fpsLog.Count; ++i)
        {
            total += _fpsLog[i];
        }

        return total / _fpsLog.Count;
    }

    void Start()
    {
        _StartFPSLog();
    }

    void Update()
    {
        if (_logFPS && Time.time > _timeCalledToStartLog + _logWaitToStart)
        {
            // The window counts down scaled game time while the rate uses unscaled time, so a time
            // scale of 0 keeps the window from ever closing.
            _FPSnextInterval -= Time.deltaTime;
            _FPSaccumulatedFpsOverInterval += 1f / Time.unscaledDeltaTime;
            ++_FPSframesOverInterval;

            if (_FPSnextInterval <= 0f)
            {
                // E.g. 30 frames summing to 1780 average 59.33, which is stored as 59.
                int roundedAverage = Mathf.RoundToInt(_FPSaccumulatedFpsOverInterval / _FPSframesOverInterval);
                _fpsLog.Add(roundedAverage);

                if (roundedAverage < _lowestFPS)
                    _lowestFPS = roundedAverage;

                _FPSnextInterval = _FPSupdateInterval;
                _FPSaccumulatedFpsOverInterval = 0f;
                _FPSframesOverInterval = 0;
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Only pausing sends the figures, and the stored windows are never cleared, so each report
        // covers the whole run.
        if (pause)
        {
            LogMedianFPS();
            LogLowestFPS();
        }
    }
}
