/// <summary>
/// State that outlives a scene.
/// </summary>
public static class SharedGameState
{
    public static int numberOfPointsPerHair = 8;
    public static int previousLoadedLevel = -1;
}
