// Stand-in for the maker's shared library BaseLib: the log file that Logger writes to.
using System;
using System.IO;

namespace BaseLib
{
    /// <summary>
    /// Appends timestamped lines to the log file of the given name in the given directory
    /// </summary>
    public class Log
    {
        private readonly string _FileName;
        private readonly object _Lock = new object();

        public Log(string directory, string name)
        {
            _FileName = Path.Combine(directory, name);
        }

        public void Write(Exception e, string message)
        {
            Write(message + Environment.NewLine + e);
        }

        public void Write(string message)
        {
            lock (_Lock)
            {
                File.AppendAllText(_FileName, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }
    }
}
