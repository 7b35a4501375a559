// The level scenes: one builder serves all nine.
public static class LevelScene
{
    public static void Build()
    {
    }
}
