/*
 * Ship that packages point to through ShipId; PackageService finds a ship's packages by its
 * Number.
 */
using System.ComponentModel.DataAnnotations;

namespace ADE_DB.DataModel
{
    public class Ship
    {
        public int Id { get; set; }

        /// <summary>
        /// IMO number of ship
        /// </summary>
        [Required]
        [MaxLength(20)]
        public string Number { get; set; }

        public string Name { get; set; }
    }
}
