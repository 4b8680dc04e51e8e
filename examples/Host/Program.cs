// The host's part: the program's start. Builds the layouts, loads the first scene and reads typed commands.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Layouts.RegisterAll();
        Engine.SceneLoaded += name => Console.WriteLine("scene " + name);
        SceneManager.LoadScene(args.Length > 0 ? args[0] : Layouts.FirstScene);
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Run(line);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
            }
        }
        return 0;
    }
}
