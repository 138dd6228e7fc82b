using System;

namespace Example
{
    /// <summary>Starts the game: loads the level, then runs one command a line from standard input.</summary>
    public static class Program
    {
        public static void Main()
        {
            Level.Load();
            var commands = new Commands();
            string line;
            while ((line = Console.ReadLine()) != null) commands.Run(line);
        }
    }
}
