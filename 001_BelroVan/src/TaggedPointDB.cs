/*
 * Defines a SQLite row for a tagged map point attached to a parent object by ID and type, with
 * coordinates, creator and change timestamps.
 */
using System;
using System.Globalization;
using SQLite;
using Xamarin.Essentials;

namespace BelroVan
{
    public class TaggedPointDB
    {
        [PrimaryKey, Indexed]
        public string taggedPointID { get; set; }
        public string parentObjectID { get; set; }
        public string parentObjectType { get; set; }
        public string description { get; set; }
        public string taggedPointType { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        /// <summary>
        /// Creation time is kept as a raw long of ticks, while dateChanged holds ticks as an
        /// invariant-culture string.
        /// </summary>
        public long dateCreatedTicks { get; set; }
        public string contactID { get; set; }
        public string createdBy { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public TaggedPointDB()
        {
            taggedPointID = Guid.NewGuid().ToString();
            parentObjectID = Guid.Empty.ToString();
            parentObjectType = "";
            description = "";
            taggedPointType = "";
            latitude = 0;
            longitude = 0;

            // Each timestamp reads DateTime.UtcNow separately, so dateCreatedTicks and dateChanged
            // can differ by a few ticks on the same new point.
            dateCreatedTicks = DateTime.UtcNow.Ticks;
            contactID = Guid.Empty.ToString();
            createdBy = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }


    }
}
