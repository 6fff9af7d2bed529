/*
 * A closed set of five seasons held as fixed instances; the private constructor means no others
 * exist, so seasons can be compared by reference.
 */
using System;

namespace RenraTec.Models
{
    public sealed class Season
    {
        public static bool TryParse(string seasonDescription, out Season season)
        {
            season = Season.Unspecified;
            // Case-insensitive match; an unknown name, including "Unspecified", returns false with
            // Season.Unspecified, and a null description throws before any match.
            switch (seasonDescription.ToLowerInvariant())
            {
                case "spring": season = Season.Spring; break;
                case "summer": season = Season.Summer; break;
                case "fall": season = Season.Fall; break;
                case "winter": season = Season.Winter; break;
                default:
                    break;
            }
            return season != Season.Unspecified;
        }

        private readonly string name;
        private Season(string name) { this.name = name; }
        public override string ToString() { return name; }

        public static readonly Season Unspecified = new Season("Unspecified");
        public static readonly Season Spring = new Season("Spring");
        public static readonly Season Summer = new Season("Summer");
        public static readonly Season Fall = new Season("Fall");
        public static readonly Season Winter = new Season("Winter");
    }
}
