// Stand-in for SQL Server on this machine: creates the SQLite schema of the current model, where
// SQL Server runs the migrations that UpdateDatbase registers. Selected for ADEContext in App.config.
using System.Data.Entity;
using ADE_DB;

namespace SQLiteStandIn
{
    public class SQLiteSchemaInitializer : IDatabaseInitializer<ADEContext>
    {
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS [Ships] (
    [Id] INTEGER PRIMARY KEY,
    [Number] nvarchar(20) NOT NULL CONSTRAINT [UC_ShipNumber] UNIQUE,
    [Name] nvarchar);
CREATE TABLE IF NOT EXISTS [PackageInfoes] (
    [Id] INTEGER PRIMARY KEY,
    [FileName] nvarchar,
    [Year] int NOT NULL,
    [Quarter] int NOT NULL,
    [Type] int NOT NULL,
    [ShipId] int NOT NULL REFERENCES [Ships] ([Id]) ON DELETE CASCADE,
    [Name] nvarchar,
    [Number] int NOT NULL,
    [CreateDate] datetime NOT NULL,
    [LoadDate] datetime NOT NULL,
    [Size] int NOT NULL,
    [CountOfParts] int NOT NULL,
    [CountOfUploadedParts] int NOT NULL);
CREATE TABLE IF NOT EXISTS [PackageDatas] (
    [Id] INTEGER PRIMARY KEY,
    [Data] blob,
    [PackageInfoId] int NOT NULL REFERENCES [PackageInfoes] ([Id]) ON DELETE CASCADE,
    [Number] int NOT NULL);";

        public void InitializeDatabase(ADEContext context)
        {
            context.Database.ExecuteSqlCommand(Schema);
        }
    }
}
