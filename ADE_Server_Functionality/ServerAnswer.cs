/*
 * Defines the data contracts that the service returns to clients, filled in by
 * ADE_Server_Functionality from provider results.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ADE_Server_Functionality
{
    namespace ServerAnswer
    {
        [DataContract]
        public class ServerAnswer_UploadPackageInfo
        {
            /// <summary>
            /// Taken straight from the provider; the nullable type lets it report that there is no
            /// id.
            /// </summary>
            [DataMember]
            public int? Id { get; set; }
            [DataMember]
            public int CountOfUploadedBytes { get; set; }
            [DataMember]
            public bool IsAdded { get; set; }
        }
        [DataContract]
        public class ServerAnswer_DownloadedPackageInfo
        {
            /// <summary>
            /// Null for an unknown package, in which case CountOfParts is 0.
            /// </summary>
            [DataMember]
            public int? PackageInfoId { get; set; }
            [DataMember]
            public string PackageName { get; set; }
            [DataMember]
            public int CountOfParts { get; set; }
        }
        [DataContract]
        public class ServerAnswer_AvailableForUploadPackages
        {
            /// <summary>
            /// Holds only the requested packages that are not fully uploaded.
            /// </summary>
            [DataMember]
            public List<ClientMessage.AvailableForUploadPackage> Packages { get; set; }            
        }
        [DataContract]
        public class ServerAnswer_ListForDownload
        {
            /// <summary>
            /// Vessels with nothing left to fetch are left out of this list.
            /// </summary>
            [DataMember]
            public List<DataForDownload> DataForDownloads { get; set; }
        }
        [DataContract]
        public class DataForDownload
        {
            [DataMember]            
            public string IMO { get; set; }
            /// <summary>
            /// Copied from the request's VesselPackagesInfo, not read from the database.
            /// </summary>
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public List<InfoPackageForDownload> Packages { get; set; }
        }
        [DataContract]
        public class InfoPackageForDownload
        {
            [DataMember]
            public int PackageNumber { get; set; }
            /// <summary>
            /// Filled from GetSizeOfPackage for each package number.
            /// </summary>
            [DataMember]
            public int Size { get; set; }
        }
    }
}
