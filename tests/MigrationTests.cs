/*
 * Checks the model snapshot stored with the AddPackageData_Data migration. It must hold the three
 * tables with the expected columns, and the current model, written out as EDMX from a live
 * ADEContext, must still have each of those columns. Both documents are first reduced to a
 * table-to-columns map of their storage model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using ADE_DB;
using ADE_DB.Migrations;
using Xunit;

namespace ADE.Tests
{
    public class MigrationTests
    {
        static readonly XNamespace Ssdl = "http://schemas.microsoft.com/ado/2009/11/edm/ssdl";

        [Fact]
        public void MigrationTarget_HoldsItsTables_AndTheModelKeepsTheirColumns()
        {
            // A migration's Target is its model snapshot, gzipped and then base64-encoded, so it
            // is decoded and unzipped before loading.
            var target = XDocument.Load(new GZipStream(
                new MemoryStream(Convert.FromBase64String(((IMigrationMetadata)new AddPackageData_Data()).Target)),
                CompressionMode.Decompress));
            var model = new XDocument();
            using (var context = new ADEContext())
            using (var writer = model.CreateWriter())
                EdmxWriter.WriteEdmx(context, writer);

            var targetTables = Tables(target);
            var modelTables = Tables(model);
            Assert.Equal(new[] { "PackageDatas", "PackageInfoes", "Ships" }, targetTables.Keys.OrderBy(t => t));
            Assert.Equal(new[] { "Id", "Data", "PackageInfoId" }, targetTables["PackageDatas"]);
            Assert.Equal(new[] { "Id", "FileName", "Year", "Quarter", "Type", "ShipId" }, targetTables["PackageInfoes"]);
            Assert.Equal(new[] { "Id", "Number", "Name" }, targetTables["Ships"]);
            // The automatic migration after it may add columns, never drop them.
            foreach (var table in targetTables)
                Assert.Empty(table.Value.Except(modelTables[table.Key]));
        }

        /// <summary>
        /// Maps each SSDL EntityType name, prefixed with Self. as EntitySet elements refer to it,
        /// to its property names in document order. Then each EntitySet's Table is paired with
        /// those columns, e.g. Ships gives Id, Number, Name.
        /// </summary>
        static Dictionary<string, string[]> Tables(XDocument edmx)
        {
            var columns = edmx.Descendants(Ssdl + "EntityType").ToDictionary(
                t => "Self." + (string)t.Attribute("Name"),
                t => t.Elements(Ssdl + "Property").Select(p => (string)p.Attribute("Name")).ToArray());
            return edmx.Descendants(Ssdl + "EntitySet").ToDictionary(s => (string)s.Attribute("Table"), s => columns[(string)s.Attribute("EntityType")]);
        }
    }
}
