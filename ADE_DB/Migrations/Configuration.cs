/*
 * Configures migrations for ADEContext, with automatic migrations enabled and no seed data.
 */
namespace ADE_DB.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<ADE_DB.ADEContext>
    {
        public Configuration()
        {
            // Schema changes lacking an explicit migration are applied too.
            AutomaticMigrationsEnabled = true;
        }

        protected override void Seed(ADE_DB.ADEContext context)
        {
        }
    }
}
