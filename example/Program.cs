// The start: plays the Unity player's part for the game's scripts (see README).
public static class Program
{
    public static void Main()
    {
    }
}
