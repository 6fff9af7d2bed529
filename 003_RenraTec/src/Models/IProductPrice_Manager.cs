namespace RenraTec.Models
{
    public static class IProductPrice_Manager
    {
        /// <summary>
        /// The price as a price per unit of product. An unrecognized price unit keeps "lb"; a null
        /// price gives $0 per lb.
        /// </summary>
        public static PricePerQuantity PricePerQuantity(IProductPrice productPrice, double lbsPerImperialGallon)
        {
            PricePerQuantity ret = new PricePerQuantity();
            ret.UnitPer = "lb";
            ret.LbsPerImperialGallon = lbsPerImperialGallon;
            if (productPrice != null)
            {
                ret.Price = productPrice.Price;
                switch (productPrice.PriceUnit)
                {
                    case "$/lb": ret.UnitPer = "lb"; break;
                    case "$/gal IMP": ret.UnitPer = "gal IMP"; break;
                    case "$/gal US": ret.UnitPer = "gal US"; break;
                    case "$/tonne": ret.UnitPer = "tonne"; break;
                    default: break;
                }
            }
            return ret;
        }
    }
}
