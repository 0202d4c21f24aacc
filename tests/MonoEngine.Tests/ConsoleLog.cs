using System;
using System.IO;

namespace MonoEngine.Tests
{
    static class ConsoleLog
    {
        // What the action wrote to the console, where the stand-in's Debug writes.
        public static string Of(Action action)
        {
            TextWriter was = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { action(); } finally { Console.SetOut(was); }
            return log.ToString();
        }
    }
}
