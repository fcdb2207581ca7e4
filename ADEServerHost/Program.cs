using System;
using System.ServiceModel;
using System.Threading;
using ADE_Server_Functionality;
using Service = ADE_Server_Functionality.ADE_Server_Functionality;

namespace ADEServerHost
{
    /// <summary>
    /// Hosts the service with the endpoint, credentials and database of App.config
    /// </summary>
    class Program
    {
        static void Main()
        {
            new CodeFirst_DataProvider().UpdateDatbase();

            using (var host = new ServiceHost(typeof(Service)))
            {
                host.Open();
                foreach (var endpoint in host.Description.Endpoints)
                    Console.WriteLine(endpoint.Address);
                Console.WriteLine("Press Enter to stop.");

                // Without a console to read from, serve until the process ends.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
