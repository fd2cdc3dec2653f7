public static partial class Scenes
{
    static void Game() { }
    static void Stages() { }
    static void Timed() { }
}
