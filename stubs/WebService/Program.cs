// A stand-in for the vendor's web service of the program, which cannot be had: a local server answering from files.
using System;

namespace WebService
{
    static class Program
    {
        /// <summary>
        /// WebService &lt;port&gt; &lt;data folder&gt;: serves the folder on http://localhost:port/ until Enter is pressed.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int port))
            {
                Console.WriteLine("Usage: WebService <port> <data folder>");
                return;
            }
            var service = new Service(port, args[1]);
            service.Start();
            Console.WriteLine("Serving " + args[1] + " on " + service.Address + " - press Enter to stop.");
            Console.ReadLine();
            service.Stop();
        }
    }
}
