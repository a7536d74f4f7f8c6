namespace SpaceSomething.Game;

public static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // Disposing the game frees graphics and content when Run returns.
        using var game = new Game1();
        game.Run();
    }
}
