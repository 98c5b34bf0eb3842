using System;
using UnityEngine;

// Starts the game as the Unity player would, then plays it from typed commands: press NAME,
// click COL ROW, hover COL ROW, key KEY, wait SECONDS and show.
Player.Start();
string line;
while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected)
    {
        Console.WriteLine("> " + line);
    }
    Player.Run(line);
}
if (EngineHost.QuitRequested)
{
    Console.WriteLine("Application quit");
}
