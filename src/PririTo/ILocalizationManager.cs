/*
 * Looks up a string by key and supplies a Font.
 */
using UnityEngine;

namespace PririTo
{
    public interface ILocalizationManager
    {
        string GetStr(string key);
        Font GetFont();
    }
}
