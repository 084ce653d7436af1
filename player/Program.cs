// The host example: plays the Unity engine's part for the game (PLAN.md "The host example").
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("player: the game's start is not in the build yet");
        return 0;
    }
}
