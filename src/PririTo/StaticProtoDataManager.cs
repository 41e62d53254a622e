/*
 * Init parses the static data JSON once, and GetData hands that same ProtoData object to every
 * caller. IsInited stays false until the parse has produced an object.
 */
using LitJson;
using UnityEngine;

namespace PririTo
{
    /// <summary>
    /// Reads the game's static data (planes, enemies, shop rows) once, from Resources/Data/StaticData.
    /// </summary>
    public class StaticProtoDataManager : IProtoManager, IMgr
    {
        const string DATA_PATH = "Data/StaticData";
        private ProtoData data;

        public void Init()
        {
            // If the text asset is missing, .text throws and data stays null.
            data = JsonMapper.ToObject<ProtoData>(Resources.Load<TextAsset>(DATA_PATH).text);
        }

        public bool CanSkip()
        {
            return true;
        }

        public bool IsInited()
        {
            return data != null;
        }

        public ProtoData GetData()
        {
            return data;
        }

        public void Dispose()
        {
        }
    }
}
