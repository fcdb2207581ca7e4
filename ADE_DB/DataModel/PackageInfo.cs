/*
 * Describes one package of a ship: its file name, year, quarter, type, number, dates, byte size
 * and part counts. ShipId is the foreign key behind the Ship navigation. The package's bytes are
 * stored apart from it, as PackageData rows that point back by PackageInfoId.
 */
using System;

namespace ADE_DB.DataModel
{
    public class PackageInfo
    {
        public int Id { get; set; }

        public string FileName { get; set; }

        public int Year { get; set; }

        public int Quarter { get; set; }

        public PackageType Type { get; set; }

        public int ShipId { get; set; }

        public Ship Ship { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Number of the package within its ship and type, separate from Id;
        /// PackageService.GetPackage looks packages up by it.
        /// </summary>
        public int Number { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime LoadDate { get; set; }

        /// <summary>
        /// Size of package in bytes
        /// </summary>
        public int Size { get; set; }

        public int CountOfParts { get; set; }

        public int CountOfUploadedParts { get; set; }
    }
}
