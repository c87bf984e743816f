// The player: loads level 0 ("Loading", which loads the game) and plays typed commands from stdin.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Boot();
        Host.Run(Console.In);
    }
}
