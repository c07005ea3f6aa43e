// Starts the privacy-policy stand-in: dotnet run --project stubs/PrivacyServer -- [port] [policies.json]
using System;
using System.Threading;

namespace PrivacyServer
{
    /// <summary>
    /// Blocks forever; a non-numeric port argument makes int.Parse throw.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            string file = args.Length > 1 ? args[1] : PolicyServer.DefaultPoliciesFile;
            using (new PolicyServer(port, file))
            {
                Console.WriteLine("privacy server on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
