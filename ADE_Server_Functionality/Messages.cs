/*
 * Defines the data contracts that clients send to the service, and WCF serializes only the members
 * marked DataMember. Package requests identify a package by the vessel IMO plus a package number.
 * Most of them also carry IsCompany, which is passed together with the IMO to every provider
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ADE_Server_Functionality
{        
    namespace ClientMessage
    {
        [DataContract]
        public class ClientMessage_UploadedPackageInfo
        {
            [DataMember]
            public string IMO { get; set; }
            [DataMember]
            public string ShipName { get; set; }
            [DataMember]
            public int PackageNumber { get; set; }            
            [DataMember]
            public bool IsCompany { get; set; }             
            [DataMember]
            public string PackageName { get; set; }
            [DataMember]
            public DateTime CreateDate { get; set; }
            [DataMember]
            public int CountOfBytes { get; set; }         
        }
        [DataContract]
        public class ClientMessage_UploadedPackageData
        {
            /// <summary>
            /// Carries the Id returned in ServerAnswer_UploadPackageInfo, which links these bytes
            /// to the registered package.
            /// </summary>
            [DataMember]
            public int Id { get; set; }
            /// <summary>
            /// One chunk of package bytes, handed to the provider under Id together with
            /// CountOfUploadedBytes.
            /// </summary>
            [DataMember]
            public byte[] Data { get; set; }
            [DataMember]
            public int CountOfUploadedBytes { get; set; }
        }
        [DataContract]
        public class ClientMessage_DownloadedPackageInfo
        {
            [DataMember]
            public string IMO { get; set; }
            [DataMember]
            public int PackageNumber { get; set; }            
            [DataMember]
            public bool IsCompany { get; set; }
        }
        [DataContract]
        public class ClientMessage_AvailableForUploadPackages
        {
            [DataMember]
            public List<AvailableForUploadPackage> Packages { get; set; }
            [DataMember]            
            public bool IsCompany { get; set; }
        }
        /// <summary>
        /// Reused unchanged as the element type of ServerAnswer_AvailableForUploadPackages.
        /// </summary>
        [DataContract]
        public class AvailableForUploadPackage
        {
            [DataMember]
            public string IMO { get; set; }
            [DataMember]
            public int PackageNumber { get; set; }
        }
        [DataContract]
        public class ClientMessage_ListForDownload
        {
            [DataMember]
            public List<VesselPackagesInfo> VesselPackagesInfos { get; set; }
            [DataMember]
            public bool IsCompany { get; set; }
        }
        [DataContract]
        public class VesselPackagesInfo
        {
            [DataMember]
            public string IMO { get; set; }
            [DataMember]
            public string Name { get; set; }
            /// <summary>
            /// Only package numbers strictly greater than this are offered for download.
            /// </summary>
            [DataMember]
            public int LastImportedPackageNumber { get; set; }
            /// <summary>
            /// Numbers listed here are removed from the offer, and an empty list skips that step.
            /// </summary>
            [DataMember]
            public List<int> DownloadedPackageNumbers { get; set; }
        }
        /// <summary>
        /// Both lists are turned into ProgramVersion values and checked by
        /// VersionManager.CanDataExchange before Ping touches the database.
        /// </summary>
        [DataContract]
        public class ClientMessage_Ping
        {
            [DataMember]
            public List<int> ClientVersion { get; set; }
            [DataMember]
            public List<int> MinRemoteServiceVersion { get; set; }
        }
    }
}
