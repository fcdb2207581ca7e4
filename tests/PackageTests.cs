/*
 * Exercises the upload, check, list and download operations by calling the service class directly,
 * with no WCF channel between. The tests share one SQLite file, deleted once before the first
 * test, and each test uses its own IMO numbers so their packages never meet. Parallel runs are off
 * because the file and the AppDomain's DataDirectory are shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ADE_Server_Functionality.ClientMessage;
using Xunit;
using Service = ADE_Server_Functionality.ADE_Server_Functionality;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ADE.Tests
{
    /// <summary>
    /// The package operations through the class WCF dispatches to, on the tests' own SQLite file
    /// </summary>
    public class PackageTests
    {
        static PackageTests()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ADE.Tests.db"));
        }

        readonly Service service = new Service();

        /// <summary>
        /// IsCompany defaults to true, so every upload here is a company package.
        /// </summary>
        static ClientMessage_UploadedPackageInfo Info(string imo, int number, int countOfBytes, bool isCompany = true)
        {
            return new ClientMessage_UploadedPackageInfo
            {
                IMO = imo, ShipName = "Ship " + imo, PackageNumber = number, PackageName = "Package " + number,
                IsCompany = isCompany, CreateDate = DateTime.Now, CountOfBytes = countOfBytes
            };
        }

        bool Send(int id, byte[] data, int offset)
        {
            return service.UploadPackageData(new ClientMessage_UploadedPackageData { Id = id, Data = data, CountOfUploadedBytes = offset });
        }

        /// <summary>
        /// Sends the whole data array as one part at offset 0; a countOfBytes above data's length
        /// leaves the package partial.
        /// </summary>
        int Upload(string imo, int number, byte[] data, int countOfBytes)
        {
            int id = service.UploadPackageInfo(Info(imo, number, countOfBytes)).Id.Value;
            Assert.True(Send(id, data, 0));
            return id;
        }

        [Fact]
        public void Upload_InChunks_RepeatedInfoGivesSameIdAndResumeOffset()
        {
            var first = service.UploadPackageInfo(Info("9000001", 1, 5));
            Assert.NotNull(first.Id);
            Assert.True(first.IsAdded);
            Assert.Equal(0, first.CountOfUploadedBytes);
            // Five bytes go as two parts: three at offset 0, then two at offset 3, each offset
            // equal to the bytes already stored.
            Assert.True(Send(first.Id.Value, new byte[] { 1, 2, 3 }, 0));
            Assert.True(Send(first.Id.Value, new byte[] { 4, 5 }, 3));

            // Sending the same info again finds the existing package instead of adding one, and
            // reports 5 uploaded bytes, the offset a client would resume from.
            var again = service.UploadPackageInfo(Info("9000001", 1, 5));
            Assert.Equal(first.Id, again.Id);
            Assert.False(again.IsAdded);
            Assert.Equal(5, again.CountOfUploadedBytes);
        }

        [Fact]
        public void UploadPackageData_WrongOffsetOrUnknownId_ReturnsFalseAndWritesNothing()
        {
            int id = Upload("9000002", 1, new byte[] { 1, 2 }, 4);

            // With 2 of 4 bytes stored, offset 0 would repeat bytes and offset 3 would leave a
            // gap, so both are refused, as is an unknown id.
            Assert.False(Send(id, new byte[] { 3, 4 }, 0));
            Assert.False(Send(id, new byte[] { 3, 4 }, 3));
            Assert.False(Send(int.MaxValue, new byte[] { 3, 4 }, 0));

            Assert.Equal(2, service.UploadPackageInfo(Info("9000002", 1, 4)).CountOfUploadedBytes);
            // Uploaded as company but fetched with IsCompany false: the test expects the service
            // to look up the opposite type, as the download tests below also do.
            var download = new ClientMessage_DownloadedPackageInfo { IMO = "9000002", PackageNumber = 1, IsCompany = false };
            Assert.Equal(1, service.DownloadPackageInfo(download).CountOfParts);
        }

        [Fact]
        public void CheckIfPackagesAreUpload_ReturnsPartialAndUnknownPackages()
        {
            Upload("9000003", 1, new byte[] { 1, 2 }, 2);
            Upload("9000003", 2, new byte[] { 1, 2 }, 4);

            // Package 1 is complete, package 2 holds 2 of 4 bytes and package 3 was never
            // uploaded; only the complete one is left out of the answer.
            var answer = service.CheckIfPackagesAreUpload(new ClientMessage_AvailableForUploadPackages
            {
                IsCompany = true,
                Packages = new[] { 1, 2, 3 }.Select(n => new AvailableForUploadPackage { IMO = "9000003", PackageNumber = n }).ToList()
            });

            Assert.Equal(new[] { 2, 3 }, answer.Packages.Select(p => p.PackageNumber));
        }

        [Fact]
        public void GetListForDownload_NewNotDownloadedPackagesWithSizes_OfMirroredType()
        {
            // Infos only, no data: packages 1 to 4 of 9000004 with sizes of 10, 20, 30 and 40
            // bytes.
            foreach (int number in new[] { 1, 2, 3, 4 })
                service.UploadPackageInfo(Info("9000004", number, 10 * number));
            service.UploadPackageInfo(Info("9000005", 1, 10));

            // For 9000004, the packages above 1 that are not yet downloaded are 2 and 4, since 3
            // is downloaded. 9000005 has nothing above 1 and 9000099 is unknown, so both are left
            // out.
            var answer = service.GetListForDownload(new ClientMessage_ListForDownload
            {
                IsCompany = false,
                VesselPackagesInfos = new List<VesselPackagesInfo>
                {
                    new VesselPackagesInfo { IMO = "9000004", Name = "A", LastImportedPackageNumber = 1, DownloadedPackageNumbers = new List<int> { 3 } },
                    new VesselPackagesInfo { IMO = "9000005", Name = "B", LastImportedPackageNumber = 1, DownloadedPackageNumbers = new List<int>() },
                    new VesselPackagesInfo { IMO = "9000099", Name = "C", LastImportedPackageNumber = 0, DownloadedPackageNumbers = new List<int>() },
                }
            });

            var vessel = Assert.Single(answer.DataForDownloads);
            Assert.Equal("9000004", vessel.IMO);
            Assert.Equal(new[] { 2, 4 }, vessel.Packages.Select(p => p.PackageNumber).OrderBy(n => n));
            Assert.Equal(new[] { 20, 40 }, vessel.Packages.Select(p => p.Size).OrderBy(n => n));
        }

        [Fact]
        public void Download_InfoAndPartsGiveTheUploadedBytes()
        {
            int id = Upload("9000006", 7, new byte[] { 1, 2, 3 }, 5);
            Assert.True(Send(id, new byte[] { 4, 5 }, 3));

            var info = service.DownloadPackageInfo(new ClientMessage_DownloadedPackageInfo { IMO = "9000006", PackageNumber = 7, IsCompany = false });
            Assert.Equal(id, info.PackageInfoId);
            Assert.Equal("Package 7", info.PackageName);
            Assert.Equal(2, info.CountOfParts);
            // Parts are numbered from 0, so joining parts 0 to CountOfParts - 1 rebuilds the bytes
            // in upload order.
            var bytes = Enumerable.Range(0, info.CountOfParts)
                .SelectMany(n => service.DownloadPackageData(new ClientMessage_DownloadedPackageData { PackageInfoId = id, Number = n }));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, bytes);
        }

        [Fact]
        public void Download_UnknownPackage_GivesNullIdNoPartsNoData()
        {
            // An unknown package gives a null id and 0 parts rather than an exception, and data
            // for an unknown id is null.
            var info = service.DownloadPackageInfo(new ClientMessage_DownloadedPackageInfo { IMO = "9000098", PackageNumber = 1, IsCompany = true });
            Assert.Null(info.PackageInfoId);
            Assert.Equal(0, info.CountOfParts);
            Assert.Null(service.DownloadPackageData(new ClientMessage_DownloadedPackageData { PackageInfoId = int.MaxValue, Number = 0 }));
        }

        [Fact]
        public void Ping_EqualVersions_OkWhileTheDatabaseOpens()
        {
            var ping = new ClientMessage_Ping { ClientVersion = new List<int> { 1, 0, 2 }, MinRemoteServiceVersion = new List<int> { 1, 0, 2 } };
            Assert.Equal("Ok", service.Ping(ping));

            // The test expects DataBaseError once DataDirectory names a directory that does not
            // exist. The finally block clears the value so later tests open their database again.
            AppDomain.CurrentDomain.SetData("DataDirectory", "/nonexistent/directory");
            try
            {
                Assert.Equal("DataBaseError", service.Ping(ping));
            }
            finally
            {
                AppDomain.CurrentDomain.SetData("DataDirectory", null);
            }
        }
    }
}
