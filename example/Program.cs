// Starts the game and plays it from the commands typed on standard input, one a line.
using System;

Scene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Host.Run(line);
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("can't read the command: " + line);
    }
}
