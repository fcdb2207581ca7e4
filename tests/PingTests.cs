/*
 * Calls Ping on a new service instance with chosen client and minimum service versions and checks
 * the answer. Client 1.0.1 with minimum 1.0 must be told to upgrade the client, and client 1.1
 * with minimum 1.0.3 to upgrade the service.
 */
using System.Collections.Generic;
using ADE_Server_Functionality.ClientMessage;
using Xunit;
using Service = ADE_Server_Functionality.ADE_Server_Functionality;

namespace ADE.Tests
{
    public class PingTests
    {
        static string Ping(List<int> clientVersion, List<int> minRemoteServiceVersion)
        {
            return new Service().Ping(new ClientMessage_Ping { ClientVersion = clientVersion, MinRemoteServiceVersion = minRemoteServiceVersion });
        }

        [Fact]
        public void ClientOlderThanMinimum_NeedsClientUpgrade()
        {
            Assert.Equal("NeedUpgradeClientProgramm", Ping(new List<int> { 1, 0, 1 }, new List<int> { 1, 0 }));
        }

        [Fact]
        public void NewerClientWantingNewerService_NeedsServiceUpgrade()
        {
            Assert.Equal("NeedUpgradeService", Ping(new List<int> { 1, 1 }, new List<int> { 1, 0, 3 }));
        }
    }
}
