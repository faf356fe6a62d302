// The start: builds the scenes, loads the first one (Menu, or the one named) and plays it from commands on standard input.
using System;
using UnityEngine;

Game.Start(args.Length > 0 ? args[0] : "Menu");
Console.WriteLine(Game.Screen());
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine(Game.Run(line));
}
