// The start: plays the game's two scenes from typed commands, one a line (see README.md).
using System;
using UnityEngine;

var commands = new Commands();
bool running = true;
Application.quitting += () =>
{
    Console.WriteLine("The game quits.");
    running = false;
};
string line;
while (running && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected) Console.WriteLine($"> {line}");
    running &= commands.Run(line);
}
