namespace ADE_DB.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddPackageData_Data : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddPackageData_Data));

        string IMigrationMetadata.Id
        {
            get { return "201603230946109_AddPackageData_Data"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            CreateTable(
                "dbo.PackageDatas",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Data = c.Binary(),
                        PackageInfoId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.PackageInfoes", t => t.PackageInfoId, cascadeDelete: true)
                .Index(t => t.PackageInfoId);
            
            CreateTable(
                "dbo.PackageInfoes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        FileName = c.String(),
                        Year = c.Int(nullable: false),
                        Quarter = c.Int(nullable: false),
                        Type = c.Int(nullable: false),
                        ShipId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Ships", t => t.ShipId, cascadeDelete: true)
                .Index(t => t.ShipId);
            
            CreateTable(
                "dbo.Ships",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Number = c.String(nullable: false, maxLength: 20),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            Sql(@"ALTER DATABASE ADE ADD FILEGROUP FileStore CONTAINS FILESTREAM
                  DECLARE @db_path NVARCHAR(MAX)
                  SELECT @db_path = physical_name FROM sys.master_files WHERE database_id = DB_ID(N'ADE') AND type_desc = 'ROWS'
                  SET @db_path = REVERSE(RIGHT(REVERSE(@db_path),(LEN(@db_path)-CHARINDEX('\', REVERSE(@db_path),1))+1)) + 'File Store'
                  DECLARE @Sql NVARCHAR(MAX)
                  SET @Sql = 'ALTER DATABASE ADE ADD FILE ( NAME= ''FileStore'', FILENAME = ' + QuoteName(@db_path,'''') + ' ) TO FILEGROUP FileStore'
                  EXEC( @Sql )
            ", suppressTransaction: true);

            DropColumn("dbo.PackageDatas", "Data");

            Sql(@"alter table dbo.PackageDatas add [RowId] uniqueidentifier rowguidcol not null");
            Sql(@"alter table dbo.PackageDatas add constraint [UQ_PackageData_RowId] UNIQUE NONCLUSTERED ([RowId])");
            Sql(@"alter table dbo.PackageDatas add constraint [DF_PackageData_RowId] default (newid()) for [RowId]");

            Sql(@"alter table [dbo].[PackageDatas] add [DataTemp] varbinary(max) FILESTREAM not null");
            RenameColumn("dbo.PackageDatas", "DataTemp", "Data");
            Sql(@"alter table dbo.PackageDatas add constraint [DF_PackageData_Data] default(0x) for [Data]");

            Sql(@"ALTER TABLE dbo.Ships ADD CONSTRAINT UC_ShipNumber UNIQUE (Number)");
        }
        
        public override void Down()
        {
            Sql(@"ALTER TABLE dbo.Ships DROP CONSTRAINT UC_ShipNumber");

            Sql(@"alter table dbo.PackageDatas drop constraint [DF_PackageData_Data]");
            Sql(@"alter table dbo.PackageDatas drop column [Data]");
            
            Sql(@"alter table dbo.PackageDatas drop constraint [UQ_PackageData_RowId]");
            Sql(@"alter table dbo.PackageDatas drop constraint [DF_PackageData_RowId]");
            Sql(@"alter table dbo.PackageDatas drop column [RowId]");

            DropForeignKey("dbo.PackageDatas", "PackageInfoId", "dbo.PackageInfoes");
            DropForeignKey("dbo.PackageInfoes", "ShipId", "dbo.Ships");
            DropIndex("dbo.PackageInfoes", new[] { "ShipId" });
            DropIndex("dbo.PackageDatas", new[] { "PackageInfoId" });
            DropTable("dbo.Ships");
            DropTable("dbo.PackageInfoes");
            DropTable("dbo.PackageDatas");
        }
    }
}
