// The example: does Unity's part for the game's pages. It builds each scene's objects, runs the frame
// loop and turns script lines (wait, click, drag, show) into pointer input and readable output.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <Scene> [<script file>]");
            return 2;
        }
        Player.Setup();
        using (TextReader script = args.Length > 1 ? new StreamReader(args[1]) : Console.In)
            Player.Play(args[0], script);
        return 0;
    }
}
