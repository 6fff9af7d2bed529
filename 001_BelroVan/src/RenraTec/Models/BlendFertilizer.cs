/*
 * Holder that pairs a Fertilizer with a percent value. The parameterless constructor leaves
 * Fertilizer null and Percent at zero.
 */
using RenraTec.Models;

namespace BelroVan.CoreModels
{
    public class BlendFertilizer
    {
        
        private double percent;
        private Fertilizer fertilizer;



        public double Percent
        {
            get
            {
                return percent;
            }
            set
            {
                percent = value;
            }
        }

        public Fertilizer Fertilizer
        {
            get
            {
                return fertilizer;
            }
            set
            {
                fertilizer = value;
            }
        }



        public BlendFertilizer()
        {
            Percent = 0;
        }

        /// <summary>
        /// Both values are stored as given, with no range check, so a percent of 150 or -5 is
        /// accepted.
        /// </summary>
        public BlendFertilizer(double percent, Fertilizer fertilizer)
        {
            this.Percent = percent;
            this.Fertilizer = fertilizer;
        }

    }
}
