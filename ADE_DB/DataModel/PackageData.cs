namespace ADE_DB.DataModel
{
    /// <summary>
    /// One uploaded part of a package
    /// </summary>
    public class PackageData
    {
        public int Id { get; set; }

        public byte[] Data { get; set; }

        public int PackageInfoId { get; set; }

        public PackageInfo PackageInfo { get; set; }

        /// <summary>
        /// Number of part, from 0 in upload order
        /// </summary>
        public int Number { get; set; }
    }
}
