using System;
using System.Linq;
using System.Text;

// Starts the game's scene and plays it from typed commands; `-- test` starts the maker's test build.
Console.OutputEncoding = Encoding.UTF8;
Console.InputEncoding = Encoding.UTF8;
var host = new Host(args.Contains("test"), Console.Out);
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    host.Run(line);
}
