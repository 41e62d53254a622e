/*
 * Plain holder of scene names and the prefab, audio and UI names they require; each list starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneData
{
    public List<string> sceneNames = new List<string>();
    public List<string> requirePrefabs = new List<string>();
    public List<string> requireAudios = new List<string>();
    public List<string> requireUIs = new List<string>();
}
