/*
 * Feeds each line read from standard input to Scenes.Command and prints the returned state, until
 * input ends or the game quits.
 */
using System;
using UnityEngine;

Scenes.Start();
string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Scenes.Command(line));
}
