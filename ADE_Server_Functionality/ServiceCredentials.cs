/*
 * Holds the single user name and password that the service accepts, loaded once from an XML file
 * in the application base directory when ServiceCredentialsManager is first used. If the file is
 * missing, default credentials are written to it and used. If the file exists but cannot be read,
 * the error is logged and both properties return null.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace ADE_Server_Functionality
{
    /// <summary>
    /// The shape serialized to and from the XML file; XmlSerializer needs its public settable
    /// properties.
    /// </summary>
    public class ServiceCredentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    class ServiceCredentialsManager
    {
        static string _FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceCredentials.txt");

        public static string UserName
        {
            get
            {
                if (_ServiceCredentials == null)
                    return null;
                else
                    return _ServiceCredentials.UserName;
            }
        }
        
        public static string Password
        {
            get
            {
                if (_ServiceCredentials == null)
                    return null;
                else
                    return _ServiceCredentials.Password;
            }
        }
        /// <summary>
        /// Static initializers run in textual order, so _FileName above is set before Get runs;
        /// moving this field above it would leave Get with a null path.
        /// </summary>
        static ServiceCredentials _ServiceCredentials = Get();

        /// <summary>
        /// The defaults are returned even when Save fails, so they still apply for this run.
        /// </summary>
        static ServiceCredentials CreateDefault()
        {
            var settings = new ServiceCredentials()
            {
                UserName = "user",
                Password = "<default-password>"
            };

            Save(settings);

            return settings;
        }

        static ServiceCredentials Get()
        {
            if (!File.Exists(_FileName))
                return CreateDefault();
            

            FileStream myFileStream = null;
            try
            {
                myFileStream = File.OpenRead(_FileName);
                XmlSerializer mySerializer =
                    new XmlSerializer(typeof(ServiceCredentials));

                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // DTD processing is prohibited and no resolver is set, so the reader loads no
                // external entities or documents.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;

                using (XmlReader reader = XmlReader.Create(myFileStream, readerSettings))
                {
                    return (ServiceCredentials)mySerializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, String.Format("Can't deserialized cServiceCredentials from file {0}!", _FileName));

            }
            finally
            {
                // Closing here covers both a successful read and a failed deserialization.
                if (myFileStream != null)
                    myFileStream.Close();
            }

            return null;
        }

        public static bool Save(ServiceCredentials settings)
        {
            TextWriter textWriter = null;
            // Overwrites the whole file, since append is false, and returns false after logging if
            // writing fails.
            try
            {
                // Create an XmlSerializer for the type of the object to serialize.
                XmlSerializer serializer = new XmlSerializer(typeof(ServiceCredentials));

                // Create a TextWriter to write the serialized object, and serialize.
                textWriter = new StreamWriter(_FileName, false);
                serializer.Serialize(textWriter, settings);

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogExeption(ex, String.Format("Can't save ServiceCredentials to file {0}!", _FileName));
                return false;
            }
            finally
            {
                if (textWriter != null)
                    textWriter.Close();                    
            }
        }
    }
}
