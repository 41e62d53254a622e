/*
 * Stores each save record type in the file SaveFactory names, reading and writing it through
 * IOHelper. Init writes a default record for each of the three types whose file is missing, so
 * later Load calls find data; Load throws when the file is absent.
 */
using System;

namespace PririTo
{
    public class SaveManager : ISaveManager, IMgr
    {
        public SaveFactory saveFty;
        public ILoadManager loadMgr;

        public SaveManager(ILoadManager _loadMgr, SaveFactory _saveFty)
        {
            loadMgr = _loadMgr;
            saveFty = _saveFty;

            JsonExtension.RegisterImporters(); //json序列化支持
        }

        public void Init()
        {
            InitData<PlayerInfo>();
            InitData<SettingInfo>();
            InitData<PlayerRecordInfo>();
        }

        public bool CanSkip()
        {
            return false;
        }

        public virtual bool IsInited()
        {
            return loadMgr.IsInited();
        }

        public virtual void Dispose()
        {
        }


        /// <summary>
        /// Writes only when no file exists, so saved progress is not replaced by defaults.
        /// </summary>
        public void InitData<T>() where T : BaseSaveInfo, new()
        {
            if (!IsExist<T>())
            {
                T info = new T();
                info.InitDefault();
                Save(info);
            }
        }

        public void Save<T>(T data)
        {
            // SaveFactory throws for a type it does not map, so this check only catches an empty
            // path from an override.
            if (string.IsNullOrEmpty(GetPath<T>()))
                throw new Exception("No save path Found!");
            IOHelper.SetData(GetPath<T>(), data);
        }

        public T Load<T>() where T : new()
        {
            if (!IsExist<T>())
                throw new Exception("No save data Found!");
            return IOHelper.GetData<T>(GetPath<T>());
        }

        public bool IsExist<T>()
        {
            return IOHelper.IsFileExists(GetPath<T>());
        }

        public string GetPath<T>()
        {
            return saveFty.GetPath<T>();
        }
    }
}
