/*
 * Code running in Update paints rows each frame; each paint queues a row and returns either the
 * caller's value or an edit made in the panel, which is handed back once. OnGUI draws the rows
 * only while enabled and showing are both set, records each changed value under its row's name,
 * and then drops the rows whether or not it drew them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug menu: rows painted during Update are drawn by OnGUI while the panel shows, and a change
/// made there is returned by the next paint of that name.
/// </summary>
public class ParameterTweaker : SingleBehaviour<ParameterTweaker>
{
    private class Parameter
    {
        public string name;
        public string label;
        public int value;
        public int max;
        public bool isToggle;
    }

    /// <summary>
    /// A static flag that hides Behaviour.enabled: shared by all instances, kept across scene
    /// loads, and it leaves the component itself running.
    /// </summary>
    public static new bool enabled;
    public bool showing;

    private readonly List<Parameter> _parameters = new List<Parameter>();
    private readonly Dictionary<string, int> _changes = new Dictionary<string, int>();

    public void PaintHeader(string text)
    {
        _parameters.Add(new Parameter { label = text });
    }

    /// <summary>
    /// A slider from 0 to max - 1.
    /// </summary>
    public int PaintParameter(string name, string label, int value, int max)
    {
        _parameters.Add(new Parameter { name = name, label = label, value = value, max = max });
        return TakeChange(name, value);
    }

    public bool PaintParameter(string name, bool value)
    {
        _parameters.Add(new Parameter { name = name, label = name, value = value ? 1 : 0, isToggle = true });
        // True only when the pending edit, or failing that the painted value, is 1.
        return TakeChange(name, value ? 1 : 0) == 1;
    }

    public void ClearParameters()
    {
        // Drops pending edits only; painted rows stay until the next OnGUI.
        _changes.Clear();
    }

    int TakeChange(string name, int value)
    {
        int change;
        if (_changes.TryGetValue(name, out change))
        {
            // Removed so the edit is returned once; the caller must keep it and paint it from then
            // on.
            _changes.Remove(name);
            return change;
        }
        return value;
    }

    void OnGUI()
    {
        if (enabled)
        {
            showing = GUILayout.Toggle(showing, "Tweaker");
        }

        if (enabled && showing)
        {
            foreach (var parameter in _parameters)
            {
                int value = parameter.value;
                if (parameter.isToggle)
                {
                    value = GUILayout.Toggle(value == 1, parameter.label) ? 1 : 0;
                }
                else
                {
                    GUILayout.Label(parameter.label);
                    // Headers have no name and no control, so their value never changes and no
                    // entry is ever keyed by null, which a Dictionary would reject.
                    if (parameter.name != null)
                    {
                        // The slider spans 0 to max - 1 and rounds its result: with max 5, a drag
                        // to 2.6 gives 3.
                        value = Mathf.RoundToInt(GUILayout.HorizontalSlider(value, 0f, parameter.max - 1));
                    }
                }

                if (value != parameter.value)
                {
                    _changes[parameter.name] = value;
                }
            }
        }
        _parameters.Clear();
    }
}
