// The console start: does the engine's part for the game. It loads the scene, runs the frames and
// takes typed commands, one a line on standard input, printing what the screen shows after each.
using System;
using UnityEngine;

var scene = Scene.Load(args.Length > 0 ? args[0] : null);
Engine.Frame();
scene.Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        scene.Command(line);
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is System.Collections.Generic.KeyNotFoundException)
    {
        Console.WriteLine("cannot do: " + line);
    }
    scene.Print();
}
