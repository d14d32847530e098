/*
 * Runs the game from console commands and prints the scene's status after each accepted one, until
 * quit or end of input.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(Array.IndexOf(args, "--gyro") >= 0);
        Console.WriteLine(Scene.Status());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(Scene.Run(line) ?? Scene.Status());
        Engine.Quit();
        Console.WriteLine(Scene.Status());
    }
}
