using UnityEngine;

namespace PririTo
{
    /// <summary>
    /// Base of the game's audio manager. Each clip plays from its own source, an object named after
    /// the clip under the kept "AudioManager" object, so a source can be found by its clip's name.
    /// </summary>
    public class AudioManager : IMgr
    {
        const string AUDIO_PATH = "Audio/";

        protected IAssetManager assetMgr;
        protected ISaveManager saveMgr;
        private Transform root;

        public AudioManager(IAssetManager _assetMgr, ISaveManager _saveMgr)
        {
            assetMgr = _assetMgr;
            saveMgr = _saveMgr;
        }

        public void Init()
        {
            root = new GameObject("AudioManager").transform;
            Object.DontDestroyOnLoad(root.gameObject);
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return root != null;
        }

        private AudioSource GetSource(string n)
        {
            Transform t = root.Find(n);
            if (t == null)
            {
                t = new GameObject(n).transform;
                t.SetParent(root);
                t.gameObject.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>(AUDIO_PATH + n);
            }
            return t.GetComponent<AudioSource>();
        }

        /// <summary>
        /// A sound restarts from its beginning when it is played again; oneShot false makes it loop.
        /// </summary>
        public void PlaySound(string n, bool oneShot)
        {
            AudioSource source = GetSource(n);
            source.loop = !oneShot;
            source.Play();
        }

        public void PlayMusic(string n)
        {
            AudioSource source = GetSource(n);
            source.loop = true;
            source.Play();
        }

        public void StopMusic(string n)
        {
            GetSource(n).Stop();
        }

        /// <summary>
        /// Sets the volume of every source.
        /// </summary>
        public virtual void SetVol(float v)
        {
            foreach (AudioSource source in root.GetComponentsInChildren<AudioSource>(true))
            {
                source.volume = v;
            }
        }

        public void Dispose()
        {
        }
    }
}
