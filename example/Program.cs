// The start: reads one command a line, a button or "wait S", and prints what the screen shows.
using System;
using System.Globalization;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // Makes the F1 and F2 numbers that Screen prints use "." whatever the machine's locale;
        // Command parses wait times with the invariant culture itself.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        ShowroomScene scene = new ShowroomScene();
        Console.WriteLine(scene.Screen());
        string line;
        // Runs until input ends; an unknown command still prints the screen, which is unchanged
        // because Command returns before running any frames.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!scene.Command(line))
                Console.WriteLine("No button is called " + line.Trim().Split(' ')[0] + "; skipped.");
            Console.WriteLine(scene.Screen());
            // Scene 1 is the loader. LoadLoaderScene empties the showroom and runs one frame in
            // which LoadLevel asks for LoadLevel.levelIndex, so requestedScene then holds the
            // level index printed next.
            if (SceneManager.requestedScene == 1)
            {
                ShowroomScene.LoadLoaderScene();
                Console.WriteLine($"Scene 1, the loader, asks for level scene {SceneManager.requestedScene} with car {RCC_Demo.selectedCarIndex}. The level scenes are not part of this code.");
                return;
            }
        }
    }
}
