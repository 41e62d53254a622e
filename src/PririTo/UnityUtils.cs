namespace PririTo
{
    public static class UnityUtils
    {
        /// <summary>
        /// Also false for an engine object that has been destroyed.
        /// </summary>
        public static bool NotNull(this object o)
        {
            return o is UnityEngine.Object u ? u != null : o != null;
        }

        public static bool IsNull(this object o)
        {
            return !NotNull(o);
        }
    }
}
