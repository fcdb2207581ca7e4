using System.ServiceModel;
using ADE_Server_Functionality.ClientMessage;
using ADE_Server_Functionality.ServerAnswer;

namespace ADE_Server_Functionality
{
    [ServiceContract]
    public interface IADE_Server_Functionality
    {
        [OperationContract]
        ServerAnswer_ListForDownload GetListForDownload(ClientMessage_ListForDownload message);

        [OperationContract]
        ServerAnswer_UploadPackageInfo UploadPackageInfo(ClientMessage_UploadedPackageInfo message);

        [OperationContract]
        bool UploadPackageData(ClientMessage_UploadedPackageData message);

        [OperationContract]
        ServerAnswer_DownloadedPackageInfo DownloadPackageInfo(ClientMessage_DownloadedPackageInfo message);

        [OperationContract]
        byte[] DownloadPackageData(ClientMessage_DownloadedPackageData message);

        [OperationContract]
        ServerAnswer_AvailableForUploadPackages CheckIfPackagesAreUpload(ClientMessage_AvailableForUploadPackages message);

        [OperationContract]
        string Ping(ClientMessage_Ping message);
    }
}
