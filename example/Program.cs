using System;
using UnityEngine;

/// <summary>
/// The example: loads the scene, runs its first frame, prints the screen, then runs one command a
/// line from standard input until it ends. On exit PlayerPrefs are saved, as the engine does on quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.DefineAchievements();
        GameScene.Load();
        PlayerLoop.Frame();
        Console.WriteLine(GameScene.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var output = GameScene.Command(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        PlayerPrefs.Save();
    }
}
