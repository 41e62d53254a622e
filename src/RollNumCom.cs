using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rolls through labels on its text until Select stops it on one, drawn by the labels' weights.
/// </summary>
public class RollNumCom : MonoBehaviour
{
    const float SHOW_GAP = 0.05f;

    private Dictionary<string, float> options = new Dictionary<string, float>();
    private bool rolling;
    private float nextShow;

    public void SetRandOptions(Dictionary<string, float> _options)
    {
        options = _options;
        rolling = true;
        nextShow = 0;
    }

    void Update()
    {
        if (!rolling || options.Count == 0)
            return;
        nextShow -= Time.deltaTime;
        if (nextShow > 0)
            return;
        nextShow = SHOW_GAP;
        Show(new List<string>(options.Keys)[UnityEngine.Random.Range(0, options.Count)]);
    }

    /// <summary>
    /// Stops on defaultValue when one is given, else on a label drawn by weight, and hands it to cb.
    /// </summary>
    public void Select(Action<string> cb, string defaultValue = null)
    {
        rolling = false;
        string label = string.IsNullOrEmpty(defaultValue) ? Draw() : defaultValue;
        Show(label);
        cb(label);
    }

    private string Draw()
    {
        float total = 0;
        foreach (float w in options.Values)
            total += w;
        float r = UnityEngine.Random.Range(0f, total);
        string last = "";
        foreach (var kv in options)
        {
            last = kv.Key;
            if (r < kv.Value)
                return kv.Key;
            r -= kv.Value;
        }
        return last;
    }

    private void Show(string label)
    {
        Text txt = GetComponentInChildren<Text>(true);
        if (txt != null)
            txt.text = label;
    }
}
