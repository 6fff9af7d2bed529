/*
 * Base for string wrapper types. It holds one fixed string and provides value equality that also
 * requires the exact same runtime type.
 */
namespace RenraTec
{
    public abstract class ExtendableString
    {
        protected readonly string _str;

        public ExtendableString(string str)
        {
            _str = str;
        }

        public override string ToString()
        {
            return _str;
        }

        /// <summary>
        /// Calls Equals on the left operand, so that operand must not be null. A null right operand
        /// simply gives false.
        /// </summary>
        public static bool operator ==(ExtendableString obj1, ExtendableString obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(ExtendableString obj1, ExtendableString obj2)
        {
            return !obj1.Equals(obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // Two different subclasses that wrap the same text are unequal.
            if (GetType().Equals(obj.GetType()) == false)
                return false;
            ExtendableString other = (ExtendableString)obj;

            return _str == other._str;
        }

        public int Length
        {
            get
            {
                return _str.Length;
            }
        }
    }
}
