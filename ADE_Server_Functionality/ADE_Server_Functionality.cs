using System;
using System.Collections.Generic;
using System.Linq;
using ADE_DB;
using System.ServiceModel;
using ADE_Server_Functionality.ClientMessage;

namespace ADE_Server_Functionality
{
    using ServerAnswer;

    /// <summary>
    /// Build-in WCF service. Provides uploading/downloading of packages
    /// </summary>
    [ServiceContract]
    public interface IADE_Server_Functionality
    {
        /// <summary>
        /// Get list of packages from DB for client to download
        /// </summary>
        /// <param name="message">Contains IMO number of Ship</param>
        /// <returns>Contains List of packages, if error occurs List is null</returns>
        [OperationContract]
        ServerAnswer_ListForDownload GetListForDownload(ClientMessage_ListForDownload message);

        /// <summary>
        /// Store uploaded info package in DB
        /// </summary>
        /// <param name="message">Contains info about package</param>
        /// <returns>Contains Id of info package in DB, if error occurs Id is null</returns>
        [OperationContract]
        ServerAnswer_UploadPackageInfo UploadPackageInfo(ClientMessage_UploadedPackageInfo message);

        /// <summary>
        /// Store uploaded data package in DB
        /// </summary>
        /// <param name="message">Contains data of package and id of info package</param>
        /// <returns>Is package uploaded without errors</returns>
        [OperationContract]
        bool UploadPackageData(ClientMessage_UploadedPackageData message);

        /// <summary>
        /// Provides info about package which client want to download
        /// </summary>
        /// <param name="message">Contains IMO, number and name of package</param>
        /// <returns>Contains id of package info in DB, number of parts in package and size of package</returns>
        [OperationContract]
        ServerAnswer_DownloadedPackageInfo DownloadPackageInfo(ClientMessage_DownloadedPackageInfo message);

        /// <summary>
        /// Provides part of package which client want to download
        /// </summary>
        /// <param name="message">Contains Id of package info and number of required part</param>
        /// <returns>Part of package</returns>
        [OperationContract]
        byte[] DownloadPackageData(ClientMessage_DownloadedPackageData message);

        /// <summary>
        /// Checks packages to be sure that they uploaded fully
        /// </summary>
        /// <param name="message">Contains IMO of ship and numbers of check packages</param>
        /// <returns>True if packages on server upload fully and false if not</returns>
        [OperationContract]
        ServerAnswer_AvailableForUploadPackages CheckIfPackagesAreUpload(ClientMessage_AvailableForUploadPackages message);

        /// <summary>
        /// Ping client
        /// </summary>
        /// <param name="message">Ping message of client</param>
        /// <returns>Server version</returns>
        [OperationContract]
        String Ping(ClientMessage_Ping message);
    }

    /// <summary>
    /// Provides access to DataModel
    /// </summary>
    interface IDataProvider
    {
        /// <summary>
        /// Gets all package numbers for particular ship from database
        /// </summary>
        /// <param name="imoNumber">IMO of ship</param>
        /// <returns>List of package numbers, if error returns null</returns>
        List<int> GetAllPackageNumbers(string imoNumber, bool isCompany);

        /// <summary>
        /// Gets size of package from database
        /// </summary>
        /// <param name="imoNumber">IMO of ship that contains package</param>
        /// <param name="packageNumber">Package id</param>
        /// <returns>Size of package, returns 0 if package wasn't founded and -1 if error</returns>
        int GetSizeOfPackage(string imoNumber, int packageNumber, bool isCompany);

        /// <summary>
        /// Gets package info
        /// </summary>
        /// <param name="imoNumber">IMO of ship that contains package</param>
        /// <param name="packageNumber">Package id</param>
        /// <param name="packageName">Package name</param>
        /// <returns>Id of record, if error returns null</returns>
        int? GetPackageInfo(string imoNumber, int packageNumber, bool isCompany, out string packageName);

        /// <summary>
        /// Gets package data
        /// </summary>
        /// <param name="packageInfoId">Id of package info</param>
        /// <param name="numberOfPart">Number of part</param>
        /// <returns>Package part, if error occurs returns null</returns>
        byte[] GetPackageData(int packageInfoId, int numberOfPart);

        /// <summary>
        /// Upload package info
        /// </summary>
        /// <param name="imoNumber">IMO of ship</param>
        /// <param name="shipName">Name of ship</param>
        /// <param name="packageNumber">Number of package</param>
        /// <param name="packageName">Name of package</param>
        /// <param name="createDate">Date when package was created</param>
        /// <param name="isCompany">Is package company or officer</param>
        /// <param name="countOfBytes">Size of package</param>
        /// <param name="countOfUploadedBytes">Count of uploaded bytes</param>
        /// <param name="isAdded">Is package added, or just 'updated'</param>
        /// <returns>Id of package info in database</returns>
        int? UploadPackageInfo(string imoNumber, string shipName, int packageNumber, string packageName,
                               DateTime createDate, bool isCompany, int countOfBytes, out int countOfUploadedBytes, out bool isAdded);

        /// <summary>
        /// Upload package data
        /// </summary>
        /// <param name="id">Id of package info</param>
        /// <param name="data">Part of package</param>
        /// <param name="countOfUploadedBytes">Count of already uploaded bytes</param>
        /// <returns>Is package uploaded or have errors</returns>
        bool UploadPackageData(int id, byte[] data, int countOfUploadedBytes);

        /// <summary>
        /// Gets Count Of Data Parts from database
        /// </summary>
        /// <param name="packageInfoId">Id of package info</param>
        /// <returns>Count of parts, if error occur return 0</returns>
        int GetCountOfDataParts(int packageInfoId);

        /// <summary>
        /// Checks if package is uploaded 
        /// </summary>
        /// <param name="imoNumber">IMO of ship that contains package</param>
        /// <param name="packageNumber">Package id</param>
        /// <returns>Is uploaded</returns>
        bool IsPackageUploadedFully(string imoNumber, int packageNumber, bool isCompany);

        /// <summary>
        /// Update database by using migrations
        /// </summary>
        void UpdateDatbase();
    }

    public class ADE_Server_Functionality : IADE_Server_Functionality
    {
        public ServerAnswer_ListForDownload GetListForDownload(ClientMessage.ClientMessage_ListForDownload message)
        {
            var dataProvider = new CodeFirst_DataProvider();
            var packageListForDownload = new ServerAnswer_ListForDownload();
            packageListForDownload.DataForDownloads = new List<DataForDownload>();
            DataForDownload dataForDownload;
            foreach (var item in message.VesselPackagesInfos)
            {
                dataForDownload = GetDataForDownload_ForShip(dataProvider, item, message.IsCompany);

                if (dataForDownload != null)
                    packageListForDownload.DataForDownloads.Add(dataForDownload);
            }

            return packageListForDownload;
        }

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
            if (!VersionManager.CanDataExchange(new BaseLib.ProgramVersion(message.ClientVersion.ToArray()), new BaseLib.ProgramVersion(message.MinRemoteServiceVersion.ToArray()), out error))
                return error;

            var dataProvider = new CodeFirst_DataProvider();
            if (dataProvider.GetSizeOfPackage("1234567", 1, true) > -1)
                return "Ok";
            else
                return "DataBaseError";
        }
    }
}
