// The start of the game here: boots it through GameHost, then reads typed commands, one a line, until their end or quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameHost.Boot();
        Console.Write(GameHost.PrintScreen());
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(GameHost.Execute(line));
        }
    }
}
