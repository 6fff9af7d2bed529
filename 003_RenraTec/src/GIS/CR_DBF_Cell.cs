/*
 * Cell types a row holds, one per column: Character and Number cells keep the field text as read,
 * and any other column type gets an Unknown placeholder that prints "?". Number values stay
 * strings, defaulting to "0".
 */
namespace RenraTec.GIS
{
    public class CR_DBF_Cell
    {
        public virtual string ToString()
        {
            return "?";
        }
    }
    public class CR_DBF_Unknown_Cell : CR_DBF_Cell
    {
        public CR_DBF_Unknown_Cell()
        { }

        public override string ToString()
        {
            return "?";
        }
    }
    public class CR_DBF_Character_Cell : CR_DBF_Cell
    {
        public string Value { get; set; }
        public CR_DBF_Character_Cell()
        {
            this.Value = "";
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
    }
    public class CR_DBF_Number_Cell : CR_DBF_Cell
    {
        public string Value { get; set; }
        public CR_DBF_Number_Cell()
        {
            this.Value = "0";
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
    }
}
