/// <summary>
/// How the UI fits the screen; Dock keeps the panels docked to the screen's edges.
/// </summary>
public enum eUIMatchType
{
    Dock
}
