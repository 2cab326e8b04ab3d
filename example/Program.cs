using System;
using UnityEngine;

// The host: starts the game at "first", then runs one typed command a line until the input ends
// or the game quits.
Host.Start();
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    try
    {
        Host.Command(line);
    }
    catch (Exception e)
    {
        Engine.LogException(e);
    }
}
