using System.Runtime.Serialization;

namespace ADE_Server_Functionality.ClientMessage
{
    /// <summary>
    /// Client's message that includes info about package which client want to download
    /// </summary>
    [DataContract]
    public class ClientMessage_DownloadedPackageData
    {
        /// <summary>
        /// Id of PackageInfo that server provide client to download data of it
        /// </summary>
        [DataMember]
        public int PackageInfoId { get; set; }

        /// <summary>
        /// Number of part, which client wants to download
        /// </summary>
        [DataMember]
        public int Number { get; set; }
    }
}
