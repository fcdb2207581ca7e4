using System;
using System.Collections.Generic;
using System.Linq;
using ADE_DB;
using ADE_DB.Services;
using DataModel = ADE_DB.DataModel;

namespace ADE_Server_Functionality
{
    /// <summary>
    /// Provide down and upload handlers for ADE_Server_Functionality
    /// Uses code first approach
    /// </summary>
    public class CodeFirst_DataProvider : IDataProvider
    {
        /// <summary>
        /// Gets all package numbers for particular ship from database
        /// </summary>
        /// <param name="imoNumber">IMO of ship</param>
        /// <returns>List of package numbers, if error returns null</returns>
        public List<int> GetAllPackageNumbers(string imoNumber, bool isCompany)
        {
            try
            {
                var ship = ShipService.GetShipByImo(imoNumber);

                // An unknown IMO yields null, which is the same value as the error path.
                if (ship == null)
                    return null;

                return PackageService.GetAllPackageNumbersForShip(ship.Id, 
                    isCompany ? DataModel.PackageType.Company : DataModel.PackageType.Officer);
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to get all packages for ship!");
                return null;
            }
        }

        /// <summary>
        /// Gets size of package from database
        /// </summary>
        /// <param name="imoNumber">IMO of ship that contains package</param>
        /// <param name="packageNumber">Package id</param>
        /// <returns>Size of package, returns 0 if package wasn't founded and -1 if error</returns>
        public int GetSizeOfPackage(string imoNumber, int packageNumber, bool isCompany)
        {
            try
            {
                var package = PackageService.GetPackage(imoNumber, packageNumber, 
                    isCompany ? DataModel.PackageType.Company : DataModel.PackageType.Officer);

                // Zero means "not found", and -1 is used only for an exception, so callers can
                // tell the two apart.
                if (package == null)
                    return 0;
                return package.Size;
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to get size of package!");
                return -1;
            }
        }

        /// <summary>
        /// Gets package info
        /// </summary>
        /// <param name="imoNumber">IMO of ship that contains package</param>
        /// <param name="packageNumber">Package id</param>
        /// <param name="packageName">Package name</param>
        /// <returns>Id of record, if error returns null</returns>
        public int? GetPackageInfo(string imoNumber, int packageNumber, bool isCompany, out string packageName)
        {
            try
            {
                var package = PackageService.GetPackage(imoNumber, packageNumber,
                    isCompany ? DataModel.PackageType.Company : DataModel.PackageType.Officer);

                if (package == null)
                {
                    // The out parameter is cleared on every path that has no record, so the caller
                    // never sees a stale name.
                    packageName = null;
                    return null;
                }

                packageName = package.Name;

                // The record Id, not the package number, is what the client later passes to
                // GetPackageData.
                return package.Id;
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to download package info!");
                packageName = null;
                return null;
            }
        }

        /// <summary>
        /// Gets package data
        /// </summary>
        /// <param name="packageInfoId">Id of package info</param>
        /// <param name="numberOfPart">Number of part</param>
        /// <returns>Package part, if error occurs returns null</returns>
        public byte[] GetPackageData(int packageInfoId, int numberOfPart)
        {
            try
            {
                // Exceptions from the lookup are turned into null, which the service passes to the
                // client as the part.
                return PackageService.GetPackageData(packageInfoId, numberOfPart);
            }
            catch(Exception ex)
            {
                Logger.LogExeption(ex, "Failed to download package part!");
                return null;
            }
        }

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
        /// <returns>Id of package info in database, if error returns null</returns>
        public int? UploadPackageInfo(string imoNumber, string shipName, int packageNumber, string packageName,
                                       DateTime createDate, bool isCompany, int countOfBytes,
                                       out int countOfUploadedBytes, out bool isAdded)
        {
            try
            {
                // This overload also takes the ship name, unlike the lookup in
                // GetAllPackageNumbers.
                var ship = ShipService.GetShipByImo(imoNumber, shipName);

                // Both out values are set on every return path, as C# requires for out parameters.
                if (ship == null)
                {
                    Logger.LogMessage(string.Format("Can't upload package for ship with imo {0}", imoNumber));
                    countOfUploadedBytes = 0;
                    isAdded = false;
                    return null;
                }

                // The type is mirrored on upload: a package sent with isCompany true is stored as
                // Officer, and one sent with isCompany false is stored as Company. Lookups here
                // and in IsPackageUploadedFully must use the same mirroring, while the download
                // methods map isCompany directly.
                var oldPackage = PackageService.GetPackage(ship.Id, packageNumber,
                    isCompany ? DataModel.PackageType.Officer : DataModel.PackageType.Company);

                // An existing record is reused rather than duplicated, so repeating the call after
                // an interrupted upload returns the same Id with isAdded false.
                if (oldPackage != null)
                {
                    // CountOfUploadedParts holds a byte total, not a part count, so the client
                    // resumes from this byte offset. For example, two 4096-byte chunks give 8192.
                    countOfUploadedBytes = oldPackage.CountOfUploadedParts;
                    isAdded = false;
                    return oldPackage.Id;
                }

                // Add new package
                DataModel.PackageInfo newPackage = new DataModel.PackageInfo()
                {
                    CreateDate = createDate,
                    LoadDate = DateTime.Now,
                    Name = packageName,
                    Number = packageNumber,
                    ShipId = ship.Id,
                    Size = countOfBytes,
                    Type = isCompany ? DataModel.PackageType.Officer : DataModel.PackageType.Company,
                    CountOfParts = countOfBytes,
                    CountOfUploadedParts = 0
                };
                PackageService.Add(newPackage);

                // A new record always starts at offset zero, so the client sends the package from
                // its first byte.
                countOfUploadedBytes = 0;
                isAdded = true;
                // Id is read after Add, which relies on Add assigning the generated key to
                // newPackage.
                return newPackage.Id;
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to upload package!");
                countOfUploadedBytes = 0;
                isAdded = false;
                return null;
            }
        }

        /// <summary>
        /// Upload package data
        /// </summary>
        /// <param name="id">Id of package info</param>
        /// <param name="data">Part of package</param>
        /// <param name="countOfUploadedBytes">Count of already uploaded bytes</param>
        /// <returns>Is package uploaded or have errors</returns>
        public bool UploadPackageData(int id, byte[] data, int countOfUploadedBytes)
        {
            try
            {
                var packageInfo = PackageService.GetPackage(id);

                if (packageInfo == null)
                {
                    Logger.LogMessage("Failed to upload package: packageInfo doesn't exist!");
                    return false;
                }

                // The client's byte offset must match the stored total exactly. A resent or
                // skipped chunk is rejected before anything is written, so the stored bytes stay
                // contiguous.
                if (packageInfo.CountOfUploadedParts != countOfUploadedBytes)
                {
                    Logger.LogMessage("Failed to upload package: some parts are lost (packageInfo.CountOfUploadedParts != countOfUploadedBytes)!");
                    return false;
                }

                // Add new data part
                int number = PackageService.GetNextNumberOfDataPart(id);

                // The counter is raised by the chunk length in bytes. It is saved together with
                // the new part in one Add call, so the offset and the stored parts are written in
                // the same operation.
                packageInfo.CountOfUploadedParts += data.Count();

                DataModel.PackageData newData = new DataModel.PackageData()
                {
                    Data = data,
                    PackageInfoId = id,
                    Number = number
                };
                PackageService.Add(newData, packageInfo);

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to upload package!");
                return false;
            }
        }

        /// <summary>
        /// Gets Count Of Data Parts from database
        /// </summary>
        /// <param name="packageInfoId">Id of package info</param>
        /// <returns>Count of parts, if error occur return 0</returns>
        public int GetCountOfDataParts(int packageInfoId)
        {
            try
            {
                return PackageService.GetCountOfDataParts(packageInfoId);
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to Get Count Of Data Parts!");
                // Zero is returned both on error and for a package with no parts.
                return 0;
            }
        }

        /// <summary>
        /// Checks if package is uploaded 
        /// </summary>
        /// <param name="imoNumber">IMO of ship that contains package</param>
        /// <param name="packageNumber">Package id</param>
        /// <returns>Is uploaded</returns>
        public bool IsPackageUploadedFully(string imoNumber, int packageNumber, bool isCompany)
        {
            try
            {
                var package = PackageService.GetPackage(imoNumber, packageNumber,
                    isCompany ? DataModel.PackageType.Officer : DataModel.PackageType.Company);

                if (package == null)
                {
                    return false;
                }

                // An upload counts as complete only when the byte totals are equal. A missing
                // record also reports false, so the caller cannot tell "absent" from "partial".
                return package.CountOfParts == package.CountOfUploadedParts;
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to check if package is uploaded fully!");
                return false;
            }
        }

        /// <summary>
        /// Update database by using migrations
        /// </summary>
        public void UpdateDatbase()
        {
            try
            {
                // Failures are only logged, so the service keeps running against the unchanged
                // schema.
                ADEContext.UpdateDatabase();
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, "Failed to update DB!");
            }
        }
    }
}
