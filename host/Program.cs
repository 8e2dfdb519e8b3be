// Starts the game: loads MainMenu and reads one typed command a line from standard input until the
// input ends or the game quits. Debug.Log output goes to player.log, as a Unity player's log does.
using System;
using System.IO;

public static class Program
{
    public static void Main()
    {
        using var log = new StreamWriter("player.log");
        var host = new Host(Directory.GetCurrentDirectory(), Console.Out, Console.Error, log);
        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line))
        {
        }
    }
}
