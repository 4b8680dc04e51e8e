// The host's part: registers every scene layout and prefab the game loads.
public static class Layouts
{
    public const string FirstScene = "Loading";

    static bool registered;

    public static void RegisterAll()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        HomeLayouts.Register();
        MixLayouts.Register();
        FryLayouts.Register();
    }
}
