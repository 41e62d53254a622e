/*
 * Forwards game events to Firebase Analytics. Init does nothing, and IsInited always reports
 * ready, so nothing has to be waited for.
 */
using Firebase.Analytics;

namespace PririTo
{
    /// <summary>
    /// Sends the game's events to the analytics service.
    /// </summary>
    public class AnalyticsManager : IMgr
    {
        public void Init()
        {
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return true;
        }

        public void Event(string name, string value = null)
        {
            // A null value logs the event with no parameters. Otherwise the text goes in one
            // parameter named "value".
            if (value == null)
                FirebaseAnalytics.LogEvent(name);
            else
                FirebaseAnalytics.LogEvent(name, "value", value);
        }

        public void AchievedLevel(int id)
        {
            // The level id is sent as an integer "level" parameter.
            FirebaseAnalytics.LogEvent("level_achieved", "level", id);
        }

        public void TutorialStart()
        {
            FirebaseAnalytics.LogEvent("tutorial_begin");
        }

        public void ShowRate()
        {
            FirebaseAnalytics.LogEvent("rate_show");
        }

        public void Rate(int star)
        {
            // The star count is sent as an integer "star" parameter.
            FirebaseAnalytics.LogEvent("rate", "star", star);
        }

        public void Dispose()
        {
        }
    }
}
