/*
 * Process-wide static flags; BulletTimeBuff lowers enemySpeedPlus to 0.2 and later restores 1.
 */
using UnityEngine;

public class AppStatic
{
    public static bool hasAd = false;

    public static float enemySpeedPlus = 1;

    public static bool isFocusedGame;

    public AppStatic()
	{

	}
}
