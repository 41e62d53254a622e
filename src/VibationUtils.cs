using UnityEngine;

public static class VibationUtils
{
    /// <summary>
    /// The phone vibrates for its own fixed time; sec is how long the game would like.
    /// </summary>
    public static void Vibrate(float sec)
    {
        Handheld.Vibrate();
    }
}
