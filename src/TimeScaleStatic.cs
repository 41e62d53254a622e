using UnityEngine;

/// <summary>
/// The game's clocks. Game time follows the engine's time at the game time scale and stops while
/// the game is paused; enemy time follows game time at the enemy time scale; app time is real time.
/// </summary>
public class TimeScaleStatic : MonoSingleton<TimeScaleStatic>
{
    private static bool paused;

    private float gameTime;
    private float gameDelta;
    private float gameScale = 1;
    private float enemyTime;
    private float enemyDelta;
    private float enemyScale = 1;
    private int lastFrame = -1;

    public static bool IsGamePause()
    {
        return paused;
    }

    public static void PauseGame()
    {
        paused = true;
    }

    public static void ResumeGame()
    {
        paused = false;
    }

    /// <summary>
    /// Advances the clocks once a frame, whichever caller comes first.
    /// </summary>
    private void Tick()
    {
        if (lastFrame == Time.frameCount)
            return;
        lastFrame = Time.frameCount;
        gameDelta = paused ? 0 : Time.deltaTime * gameScale;
        gameTime += gameDelta;
        enemyDelta = gameDelta * enemyScale;
        enemyTime += enemyDelta;
    }

    void Update()
    {
        Tick();
    }

    public float GetGameTime()
    {
        Tick();
        return gameTime;
    }

    public float GetGameTimeDeltaTime()
    {
        Tick();
        return gameDelta;
    }

    public float GetGameTimeScale()
    {
        return gameScale;
    }

    public void SetGameTimeScale(float s)
    {
        gameScale = s;
    }

    public float GetEnemyTime()
    {
        Tick();
        return enemyTime;
    }

    public float GetEnemyTimeDeltaTime()
    {
        Tick();
        return enemyDelta;
    }

    public void SetEnemyTimeScale(float s)
    {
        enemyScale = s;
    }

    public float GetAppTime()
    {
        return Time.unscaledTime;
    }
}
