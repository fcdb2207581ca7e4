using System;
using System.ServiceModel;
using ADE_Server_Functionality.ClientMessage;
using ADE_Server_Functionality.ServerAnswer;

namespace ADE_Server_Functionality
{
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
}
