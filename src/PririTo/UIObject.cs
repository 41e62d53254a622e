namespace PririTo
{
    /// <summary>
    /// Base of every panel. UIManager.Add creates the panel's object, sets m_go and calls Init;
    /// Close destroys the object.
    /// </summary>
    public class UIObject : UnityEngine.Object
    {
        public UnityEngine.GameObject m_go;

        public virtual void Init()
        {
        }

        /// <summary>
        /// Later panels sit above earlier ones.
        /// </summary>
        public virtual int GetCurrentSortLayer()
        {
            return m_go.transform.GetSiblingIndex();
        }

        public virtual void Close()
        {
            Destroy(m_go);
        }
    }
}
