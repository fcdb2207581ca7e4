/*
 * Entity Framework context over the ship, package info and package data tables.
 */
using ADE_DB.DataModel;
using System.Data.Entity;

namespace ADE_DB
{
    public class ADEContext : DbContext
    {
        public DbSet<PackageData> PackageDatas { get; set; }

        public DbSet<PackageInfo> Packages { get; set; }

        public DbSet<Ship> Ships { get; set; }

        public static void UpdateDatabase()
        {
            // Only registers the initializer; the migration itself runs when a context is first
            // used.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<ADEContext, ADE_DB.Migrations.Configuration>());
        }
    }
}
