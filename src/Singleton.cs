/// <summary>
/// One shared instance of a plain class, made on first use.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T m_inst;

    public static T inst
    {
        get
        {
            if (m_inst == null)
                m_inst = new T();
            return m_inst;
        }
    }
}
