using System;
using System.Collections.Generic;

public static class RandomUtils
{
    public static T GetRand<T>(List<T> l)
    {
        return l[UnityEngine.Random.Range(0, l.Count)];
    }

    /// <summary>
    /// One value of the enum that is not in except.
    /// </summary>
    public static T GetRandEnum<T>(params T[] except)
    {
        return GetRandEnum(new List<T>(except));
    }

    public static T GetRandEnum<T>(List<T> except)
    {
        return GetRand(Others(except));
    }

    /// <summary>
    /// n different values of the enum that are not in except (fewer when there are not enough).
    /// </summary>
    public static List<T> GetRandEnums<T>(int n, List<T> except)
    {
        List<T> pool = Others(except);
        List<T> ret = new List<T>();
        while (ret.Count < n && pool.Count > 0)
        {
            T t = GetRand(pool);
            pool.Remove(t);
            ret.Add(t);
        }
        return ret;
    }

    private static List<T> Others<T>(List<T> except)
    {
        List<T> all = new List<T>();
        foreach (T t in Enum.GetValues(typeof(T)))
        {
            if (!except.Contains(t))
                all.Add(t);
        }
        return all;
    }

    /// <summary>
    /// An item of the list other than except; except itself when it is the only one there.
    /// </summary>
    public static T GetRandExcept<T>(this List<T> l, T except)
    {
        List<T> others = l.FindAll(t => !EqualityComparer<T>.Default.Equals(t, except));
        return others.Count == 0 ? except : GetRand(others);
    }

    /// <summary>
    /// 1 or -1, evenly.
    /// </summary>
    public static int GetRandomSign()
    {
        return UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
    }
}
