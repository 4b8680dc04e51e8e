// The host's part: registers every scene layout and prefab the game loads.
public static class Layouts
{
    public const string FirstScene = "Loading";

    /// <summary>The ten foods, in the game's order (GlobalDataManager.foodIndex).</summary>
    public static readonly string[] Foods = { "bacon", "calamari", "chicken-drumstick", "cod-fillet", "mozzarella-cheese-sticks",
        "popcorn-chicken", "onion-flower", "shrimp", "potato-wedges", "wings" };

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
