// Stand-in for the browser: `SilverlightHost APP [PAGE.xaml]` shows the app, then reads commands, one a line.
using System;
using System.Text;

namespace SilverlightHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            Plugin plugin = new Plugin(args[0], args.Length > 1 ? args[1] : null);
            Console.Write(plugin.Tree());
            string command;
            while ((command = Console.ReadLine()) != null)
                Console.Write(plugin.Do(command).TrimEnd() + Environment.NewLine);
        }
    }
}
