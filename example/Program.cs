// Starts the game and plays it from the commands typed on standard input, one a line.
using System;

Scene.Load();
string line;
while ((line = Console.ReadLine()) != null) Host.Run(line);
