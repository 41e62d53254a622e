/*
 * Maps the eColor values to display colors and decides whether a plane's color allows it to shoot
 * an enemy's color.
 */
using UnityEngine;

public static class GameStatic
{
    public static Color GetColor(eColor c)
    {
        // White stays the result for any eColor without a case below.
        var color = Color.white;
        switch (c)
        {
            case eColor.Red:
                ColorUtility.TryParseHtmlString("#FF3377", out color);
                break;
            case eColor.Yellow:
                ColorUtility.TryParseHtmlString("#FFF533", out color);
                break;
            case eColor.Blue:
                ColorUtility.TryParseHtmlString("#33FFFF", out color);
                break;
            case eColor.All:
                ColorUtility.TryParseHtmlString("#000000", out color);
                break;
            default:
                break;
        }
        return color;
    }

    public static bool IsColorCanShoot(eColor planeColor, eColor enemyColor)
    {
        // A plane of color All can shoot any target; otherwise the colors must match exactly, so
        // an All-colored enemy is shot only by an All-colored plane.
        if (planeColor == eColor.All) return true;
        if (planeColor == enemyColor)
            return true;
        return false;
    }
}
