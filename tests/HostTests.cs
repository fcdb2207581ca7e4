/*
 * Starts the host program as a separate process and calls its Ping over HTTP with Basic
 * credentials. A wrong password must be refused with 401 and the stored credentials accepted. The
 * host is then stopped through its standard input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using ADE_Server_Functionality;
using ADE_Server_Functionality.ClientMessage;
using Xunit;

namespace ADE.Tests
{
    public class HostTests
    {
        static string Ping(string address, string userName, string password)
        {
            // TransportCredentialOnly sends the user name and password in an HTTP Basic header
            // without TLS, which suits the plain http address the host prints.
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportCredentialOnly);
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            var factory = new ChannelFactory<IADE_Server_Functionality>(binding, address);
            factory.Credentials.UserName.UserName = userName;
            factory.Credentials.UserName.Password = password;
            try
            {
                return factory.CreateChannel().Ping(new ClientMessage_Ping { ClientVersion = new List<int> { 1, 0, 2 }, MinRemoteServiceVersion = new List<int> { 1, 0, 2 } });
            }
            finally
            {
                // Abort rather than Close, so a channel faulted by a refused call does not throw
                // again during cleanup.
                factory.Abort();
            }
        }

        [Fact]
        public void HostProgram_ServesWithTheCredentialsOfServiceCredentialsTxtOnly()
        {
            // With standard input redirected, the host's Console.ReadLine waits for the line the
            // test writes instead of returning null and sleeping forever.
            var start = new ProcessStartInfo("mono", "ADEServerHost.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (var host = Process.Start(start))
            {
                try
                {
                    // The host prints its endpoint addresses before anything else, so the first
                    // line is the address to call.
                    string address = host.StandardOutput.ReadLine();
                    Assert.StartsWith("http://localhost:", address);

                    // Refused before the operation runs; the service writes ServiceCredentials.txt when it is missing.
                    var refused = Assert.ThrowsAny<Exception>(() => Ping(address, "user", "wrong password"));
                    Assert.Contains("401", refused.ToString());

                    var stored = CredentialsTests.ReadServiceCredentials();
                    Assert.Equal("Ok", Ping(address, stored.UserName, stored.Password));

                    // The empty line ends the host's ReadLine, so it disposes the ServiceHost and
                    // exits within the 10 seconds allowed.
                    host.StandardInput.WriteLine();
                    Assert.True(host.WaitForExit(10000));
                }
                finally
                {
                    // Kills a host still running after a failed assertion, so no server outlives
                    // the test.
                    if (!host.HasExited)
                        host.Kill();
                }
            }
        }
    }
}
