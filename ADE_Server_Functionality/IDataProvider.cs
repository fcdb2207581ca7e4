using System;
using System.Collections.Generic;

namespace ADE_Server_Functionality
{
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
}
