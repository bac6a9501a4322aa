// The start: it does the engine's part and no more (loads the scene, runs the frames).
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
