// The start: plays the Unity player's part for the game's scripts (see README).
using System;

public static class Program
{
    public static void Main()
    {
        host.start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.command(line);
        }
    }
}
