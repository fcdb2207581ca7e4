/*
 * Serves the WCF contract by turning each request message into calls on a new
 * CodeFirst_DataProvider and packing the results into answer objects. Uploads take two steps:
 * UploadPackageInfo registers a package and returns its Id, then UploadPackageData sends bytes
 * against that Id. Downloads follow the same pattern: GetListForDownload works out which package
 * numbers a client still lacks, DownloadPackageInfo resolves one package to an id and a part
 * count, and DownloadPackageData fetches parts by number. No state is kept between calls, since
 * each method builds its own provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ADE_DB;

namespace ADE_Server_Functionality
{
    using ServerAnswer;

    public class ADE_Server_Functionality : IADE_Server_Functionality
    {
        public ServerAnswer_ListForDownload GetListForDownload(ClientMessage.ClientMessage_ListForDownload message)
        {
            var dataProvider = new CodeFirst_DataProvider();
            var packageListForDownload = new ServerAnswer_ListForDownload();
            packageListForDownload.DataForDownloads = new List<DataForDownload>();
            DataForDownload dataForDownload;
            // Vessels with nothing new yield null and are left out, so the answer list may be
            // empty but is always created.
            foreach (var item in message.VesselPackagesInfos)
            {
                dataForDownload = GetDataForDownload_ForShip(dataProvider, item, message.IsCompany);

                if (dataForDownload != null)
                    packageListForDownload.DataForDownloads.Add(dataForDownload);
            }

            return packageListForDownload;
        }

        /// <summary>
        /// Returns the packages one vessel still needs, or null when none remain. For example, if
        /// the database holds 3, 4, 5 and 6 and LastImportedPackageNumber is 4, then 5 and 6
        /// remain; if DownloadedPackageNumbers holds 6, only 5 is returned.
        /// </summary>
        private static DataForDownload GetDataForDownload_ForShip(CodeFirst_DataProvider dataProvider, ClientMessage.VesselPackagesInfo item, bool isCompany)
        {
            List<int> availablePackagesNumbers = dataProvider.GetAllPackageNumbers(item.IMO, isCompany);
            if (availablePackagesNumbers == null || availablePackagesNumbers.Count() == 0)
                return null;

            availablePackagesNumbers = availablePackagesNumbers.Where(i => i > item.LastImportedPackageNumber).ToList();
            if (availablePackagesNumbers.Count() == 0)
                return null;

            List<int> packageNumbersForDownload;
            if (item.DownloadedPackageNumbers.Count() > 0)
            {
                // Except also drops duplicate numbers, while the else branch keeps the filtered
                // list as it is.
                packageNumbersForDownload = availablePackagesNumbers.Except(item.DownloadedPackageNumbers).ToList();
            }
            else
                packageNumbersForDownload = availablePackagesNumbers;
                
            if (packageNumbersForDownload == null || packageNumbersForDownload.Count() == 0)
                return null;

            DataForDownload dataForDownload = new DataForDownload();
            dataForDownload.IMO = item.IMO;
            dataForDownload.Name = item.Name;

            dataForDownload.Packages = new List<InfoPackageForDownload>();
            foreach (var number in packageNumbersForDownload)
            {
                InfoPackageForDownload infoPackageForDownload = new InfoPackageForDownload();
                infoPackageForDownload.PackageNumber = number;
                // Each size is a separate provider query, one per package number.
                infoPackageForDownload.Size = dataProvider.GetSizeOfPackage(item.IMO, infoPackageForDownload.PackageNumber, isCompany);
                dataForDownload.Packages.Add(infoPackageForDownload);
            }

            return dataForDownload;
        }

        public ServerAnswer_UploadPackageInfo UploadPackageInfo(ClientMessage.ClientMessage_UploadedPackageInfo message)
        {
            var dataProvider = new CodeFirst_DataProvider();
            ServerAnswer_UploadPackageInfo serverAnswer = new ServerAnswer_UploadPackageInfo();
            int countOfUploadedBytes;
            bool isAdded;
            // The two out values are copied to the answer unchanged beside the Id, which the
            // client sends back as ClientMessage_UploadedPackageData.Id.
            serverAnswer.Id = dataProvider.UploadPackageInfo(message.IMO, message.ShipName,
                                                             message.PackageNumber, message.PackageName,
                                                            message.CreateDate, message.IsCompany,
                                                            message.CountOfBytes, out countOfUploadedBytes, out isAdded);
            serverAnswer.CountOfUploadedBytes = countOfUploadedBytes;
            serverAnswer.IsAdded = isAdded;
            return serverAnswer;
        }

        public bool UploadPackageData(ClientMessage.ClientMessage_UploadedPackageData message)
        {
            CodeFirst_DataProvider dataProvider = new CodeFirst_DataProvider();
            return dataProvider.UploadPackageData(message.Id, message.Data, message.CountOfUploadedBytes);
        }

        public ServerAnswer_DownloadedPackageInfo DownloadPackageInfo(ClientMessage.ClientMessage_DownloadedPackageInfo message)
        {
            var dataProvider = new CodeFirst_DataProvider();
            string packageName;
            int? packageInfoId = dataProvider.GetPackageInfo(message.IMO, message.PackageNumber, message.IsCompany, out packageName);
            // An unknown package gives a null id, and the part count is then 0 without a second
            // query.
            int countOfParts = packageInfoId == null ? 0 : dataProvider.GetCountOfDataParts(packageInfoId.Value);
            return new ServerAnswer_DownloadedPackageInfo()
            {
                PackageName = packageName,
                PackageInfoId = packageInfoId,
                CountOfParts = countOfParts,
            };
        }

        public byte[] DownloadPackageData(ClientMessage.ClientMessage_DownloadedPackageData message)
        {
            var dataProvider = new CodeFirst_DataProvider();
            return dataProvider.GetPackageData(message.PackageInfoId, message.Number);
        }

        public ServerAnswer_AvailableForUploadPackages CheckIfPackagesAreUpload(ClientMessage.ClientMessage_AvailableForUploadPackages message)
        {
            var dataProvider = new CodeFirst_DataProvider();
            var serverAnswer = new ServerAnswer_AvailableForUploadPackages();
            serverAnswer.Packages = new List<ClientMessage.AvailableForUploadPackage>();
            // Only packages the provider does not report as fully uploaded are echoed back, so an
            // empty list means every checked package is complete.
            foreach (var package in message.Packages)
            {
                if (!dataProvider.IsPackageUploadedFully(package.IMO, package.PackageNumber, message.IsCompany))
                    serverAnswer.Packages.Add(package);
            }
            return serverAnswer;
        }

        public string Ping(ClientMessage.ClientMessage_Ping message)
        {
            string error;
            // A version mismatch returns the VersionManager error text before the database is
            // touched.
            if (!VersionManager.CanDataExchange(new BaseLib.ProgramVersion(message.ClientVersion.ToArray()), new BaseLib.ProgramVersion(message.MinRemoteServiceVersion.ToArray()), out error))
                return error;

            var dataProvider = new CodeFirst_DataProvider();
            // The size query also serves as a database check: any result above -1 counts as a
            // working database.
            if (dataProvider.GetSizeOfPackage("1234567", 1, true) > -1)
                return "Ok";
            else
                return "DataBaseError";
        }
    }
}
