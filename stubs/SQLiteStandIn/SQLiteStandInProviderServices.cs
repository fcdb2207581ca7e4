// Stand-in for SQL Server on this machine: the EF6 provider for SQLite. It hands on to
// System.Data.SQLite.EF6, which does not work with System.Data.SQLite 2.0.4 as it is.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite.EF6;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace SQLiteStandIn
{
    public sealed class SQLiteStandInProviderServices : DbProviderServices
    {
        public static readonly SQLiteStandInProviderServices Instance = new SQLiteStandInProviderServices();

        private static readonly DbProviderServices Inner =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Inner.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // The provider's own manifest constructor calls a method that System.Data.SQLite 2.0.4 lacks:
            // build its manifest from the provider's XML, with the default settings.
            var type = Inner.GetType().Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest");
            var manifest = FormatterServices.GetUninitializedObject(type);
            using (var xml = XmlReader.Create(type.Assembly.GetManifestResourceStream("System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml")))
            {
                typeof(DbXmlEnabledProviderManifest)
                    .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(XmlReader) }, null)
                    .Invoke(manifest, new object[] { xml });
            }
            type.GetMethod("SetFromOptions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manifest, new object[] { null });
            return (DbProviderManifest)manifest;
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = Inner.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            // Insert and update SQL asks for last_rows_affected(), which only the provider's old native
            // library defined; SQLite's changes() gives the same count.
            command.CommandText = command.CommandText.Replace("last_rows_affected()", "changes()");
            return CreateCommandDefinition(command);
        }
    }
}
