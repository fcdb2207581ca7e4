/*
 * Decides whether a client and this service, version 1.0.2, may exchange data, and returns an
 * error code string when one side must be upgraded.
 */
using BaseLib;

namespace ADE_Server_Functionality
{
    class VersionManager
    {
        static ProgramVersion ServiceVersion
        {
            get
            {
                return new ProgramVersion(new int[] { 1, 0, 2 });
            }
        }

        static ProgramVersion MinClientServiceVersion
        {
            get
            {
                return new ProgramVersion(new int[] { 1, 0, 2 });
            }
        }

        /// <summary>
        /// Reading the comparer's sign as the first argument against the second: equal versions
        /// pass. An older client fails only below MinClientServiceVersion, which equals
        /// ServiceVersion, so any older client gets NeedUpgradeClientProgramm. A newer client fails
        /// only if its required minimum service version is above ours. Example: a client at 1.0.3
        /// that needs service 1.0.3 gets NeedUpgradeService.
        /// </summary>
        internal static bool CanDataExchange(ProgramVersion clientVersion, ProgramVersion minRemoteServiceVersion, out string error)
        {
            int compareResult = new ProgramVersionComparer().Compare(ServiceVersion, clientVersion);

            if (compareResult == 0)
            {
                error = null;
                return true;
            }
            else if (compareResult > 0)
            {
                if (new ProgramVersionComparer().Compare(MinClientServiceVersion, clientVersion) > 0)
                {
                    error = "NeedUpgradeClientProgramm";
                    return false;
                }
            }
            else
            {
                if (new ProgramVersionComparer().Compare(ServiceVersion, minRemoteServiceVersion) < 0)
                {
                    error = "NeedUpgradeService";
                    return false;
                }
            }
            
            error = null;
            return true;
            
        }
    }
}
