/*
 * Holds a grower's ID and name, and adds a Farms extension that hands back a new list on each
 * call; Grower keeps no user or Hub reference.
 */
using System;
using System.Collections.Generic;

namespace MiveNex.Models
{
    public class Grower
    {
        public Guid GrowerID { get; set; } = Guid.Empty;
        public string GrowerName { get; set; } = "";
    }
    public static class Grower_Manager
    {
        public static List<Farm> Farms(this Grower grower)
        {

            return new List<Farm>();
        }
    }
}
