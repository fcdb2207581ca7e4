/*
 * Reads and writes packages and their parts through Entity Framework. Each static method opens its
 * own ADEContext and disposes it before returning, so calls share no context or change tracking.
 * Parts refer to their package by PackageInfoId, so a package is added first to get its Id. Each
 * later part takes the next part number and is saved together with the updated info.
 */
using System.Collections.Generic;
using System.Linq;
using ADE_DB.DataModel;
using System.Data.Entity;

namespace ADE_DB.Services
{
    public class PackageService
    {
        public static List<int> GetAllPackageNumbersForShip(int shipId, PackageType type)
        {
            using (var db = new ADEContext())
            {
                // Returns an empty list when the ship has no packages of this type; no order is
                // requested.
                return db.Packages
                    .Where(i => i.ShipId == shipId && i.Type == type)
                    .Select(i => i.Number)
                    .ToList();
            }
        }

        public static PackageInfo GetPackage(string imo, int number, PackageType type)
        {
            using (var db = new ADEContext())
            {
                // Matches the IMO through the Ship navigation, so the query joins Ships. Returns
                // null when nothing matches, and the first row the database returns when several
                // match.
                return db.Packages
                    .Where(i => i.Ship.Number == imo && i.Number == number && i.Type == type)
                    .FirstOrDefault();
            }
        }

        public static PackageInfo GetPackage(int shipId, int number, PackageType type)
        {
            using (var db = new ADEContext())
            {
                return db.Packages
                    .Where(i => i.ShipId == shipId && i.Number == number && i.Type == type)
                    .FirstOrDefault();
            }
        }

        public static PackageInfo GetPackage(int id)
        {
            using (var db = new ADEContext())
            {
                return db.Packages
                    .Where(i => i.Id == id)
                    .FirstOrDefault();
            }
        }

        public static byte[] GetPackageData(int packageInfoId, int number)
        {
            using (var db = new ADEContext())
            {
                // Selects only the Data column; returns null when the package has no part with
                // this number.
                return db.PackageDatas
                    .Where(i => i.PackageInfoId == packageInfoId && i.Number == number)
                    .Select(i => i.Data)
                    .FirstOrDefault();
            }
        }

        public static void Add(PackageInfo packageInfo)
        {
            using (var db = new ADEContext())
            {
                db.Packages.Add(packageInfo);
                // Sets the generated Id on packageInfo.
                db.SaveChanges();
            }
        }

        public static void Add(PackageData packageData, PackageInfo packageInfo)
        {
            using (var db = new ADEContext())
            {
                db.PackageDatas.Add(packageData);
                // packageInfo was read by another context: save its changes with the new part.
                db.Entry(packageInfo).State = EntityState.Modified;
                // One SaveChanges writes the new part and the changed info together in a single
                // transaction, so a failure stores neither.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Example: with parts 0, 1 and 2 stored, the count is 3, which is the number the next part
        /// gets.
        /// </summary>
        public static int GetNextNumberOfDataPart(int packageInfoId)
        {
            // Parts are numbered from 0 in upload order.
            return GetCountOfDataParts(packageInfoId);
        }

        public static int GetCountOfDataParts(int packageInfoId)
        {
            using (var db = new ADEContext())
            {
                // Gives 0 both for an unknown id and for a package with no parts yet.
                return db.PackageDatas
                    .Count(i => i.PackageInfoId == packageInfoId);
            }
        }
    }
}
