// The start: registers the scenes, loads the first one (argument, default "logo") and plays the
// commands read from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Usage = "commands: wait S | drag X1 Y1 X2 Y2 | tap PATH | hit NAME | show";

    public static void Main(string[] args)
    {
        // Makes the invariant culture the default for the process's threads, so default number
        // formatting does not follow the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Host.Echo = true;
        Scenes.Register();
        Host.Load(args.Length > 0 ? args[0] : "logo");
        Console.WriteLine(Usage);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits at the first space only, so "drag 1 2 3 4" gives "drag" and "1 2 3 4"; the
            // line is trimmed first, so an empty first word means a blank line, which is skipped
            // without echo.
            string[] words = line.Trim().Split(' ', 2);
            if (words[0].Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "wait": Host.Seconds(Number(rest)); break;
                    case "tap": Host.Click(rest); Host.Frames(1); break;
                    case "hit": Host.Hit(rest); Host.Frames(1); break;
                    case "show": Console.Write(Host.Describe()); break;
                    case "drag":
                        // Extra spaces between numbers are dropped; fewer than four numbers throw
                        // IndexOutOfRangeException, which the catch below answers with the usage
                        // line.
                        string[] n = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Host.Drag(Number(n[0]), Number(n[1]), Number(n[2]), Number(n[3]));
                        break;
                    default: Console.WriteLine(Usage); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // Only bad numbers and missing drag arguments are caught here, after which the
                // loop reads the next line; any other exception ends the program.
                Console.WriteLine(Usage);
            }
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
