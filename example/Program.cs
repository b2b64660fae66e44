using System;

namespace Example
{
    /// <summary>
    /// dotnet run --project example -- &lt;folder&gt; [level]: starts the game with its files under
    /// the folder, then reads commands, one a line, from standard input until it ends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <folder> [level]");
                return 2;
            }
            Console.Write(Commands.Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 0));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(Commands.Run(line));
            }
            return 0;
        }
    }
}
