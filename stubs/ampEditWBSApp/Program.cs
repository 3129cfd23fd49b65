// Stand-in for the AMP WBS editor (another product's program) that AMPEditWBSAction starts: it prints the
// arguments it was started with, also to ampEditWBSApp.log in the temp folder, and exits 0.
using System;
using System.IO;

namespace ampEditWBSApp
{
    static class Program
    {
        static int Main(string[] args)
        {
            string line = "ampEditWBSApp " + string.Join(" ", args);
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "ampEditWBSApp.log"), line + Environment.NewLine);
            return 0;
        }
    }
}
