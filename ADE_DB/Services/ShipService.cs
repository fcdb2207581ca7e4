/*
 * Finds ships by Number using a fresh context per call; the two-argument overload inserts a ship
 * when none matches.
 */
using System.Linq;
using ADE_DB.DataModel;
using System.Data.Entity;

namespace ADE_DB.Services
{
    public class ShipService
    {
        public static Ship GetShipByImo(string imo)
        {
            using (var db = new ADEContext())
            {
                // FirstOrDefault yields null when no ship has that Number.
                return db.Ships
                    .Where(i => i.Number == imo)
                    .FirstOrDefault();
            }
        }

        public static Ship GetShipByImo(string imo, string name)
        {
            using (var db = new ADEContext())
            {
                var s = db.Ships
                    .Where(i => i.Number == imo)
                    .FirstOrDefault();

                // An existing match is returned unchanged, so name is ignored.
                if (s != null) return s;

                s = new Ship {
                    Name = name,
                    Number = imo };

                db.Ships.Add(s);
                // Fills the identity Id on s; a duplicate Number breaks the UC_ShipNumber
                // constraint and throws.
                db.SaveChanges();

                return s;
            }
        }
    }
}
