// The start: plays the engine player's part and no more. It registers the five scenes' builders,
// loads scene 0 and turns the lines of standard input into frames, input and button clicks.
using System;
using UnityEngine;

Scenes.Register();
EngineLoop.Load(0);
for (string line; (line = Console.ReadLine()) != null;)
    Commands.Run(line);
