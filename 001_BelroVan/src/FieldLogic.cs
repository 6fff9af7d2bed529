/*
 * Loads the user's fields from the current database and sorts them by name with a natural-order
 * comparison in which digit runs compare as numbers. FieldObject pairs a field with its farm field
 * setting.
 */
using BelroVan;
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public class FieldLogic
    {
        public FieldLogic()
        {
        }

        /// <summary>
        /// Both loaders turn a null result into an empty list before sorting, so callers always get
        /// a list.
        /// </summary>
        public List<FieldDB> fetchingData()
        {
            var ret = Global.navigationState.userDatabase.selectField();
            if (ret == null)
            {
                ret = new List<FieldDB>();
            }
            ret.Sort(comparison);
            return ret;
        }
        public List<FieldDB> getFieldObjects()
        {
            var ret = Global.navigationState.userDatabase.getFields();
            if (ret == null)
            {
                ret = new List<FieldDB>();
            }
            ret.Sort(comparison);
            return ret;
        }

        /// <summary>
        /// Null fields sort last. Names are walked to the first differing character. If both
        /// characters are digits, the digit runs starting there compare as integers, so "Field 9"
        /// sorts before "Field 10" because 9 &lt; 10. A digit sorts after a non-digit, and other
        /// characters compare by code. If one name is a prefix of the other, the result is 0.
        /// </summary>
        private int comparison(FieldDB field1, FieldDB field2)
        {
            if (field1 == null && field2 == null)
            {
                return 0;
            }
            else if (field1 == null)
            {
                return 1;
            }
            else if (field2 == null)
            {
                return -1;
            }
            else
            {
                for (int i = 0; i < field1.fieldName.Length && i < field2.fieldName.Length; i++)
                {
                    if (field1.fieldName[i] != field2.fieldName[i])
                    {
                        // '/' and ':' are the characters on either side of '0' to '9', so these
                        // bounds test for a digit.
                        if (field1.fieldName[i] < ':' && field1.fieldName[i] > '/' && field2.fieldName[i] < ':' && field2.fieldName[i] > '/')
                        {
                            return (getNum(field1.fieldName.Substring(i)).CompareTo(getNum(field2.fieldName.Substring(i))));
                        }
                        else if (field1.fieldName[i] < ':' && field1.fieldName[i] > '/')
                        {
                            return 1;
                        }
                        else if (field2.fieldName[i] < ':' && field2.fieldName[i] > '/')
                        {
                            return -1;
                        }
                        else
                        {
                            return field1.fieldName[i].CompareTo(field2.fieldName[i]);
                        }
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Parses the leading digits of input; callers pass text that starts with a digit, so the
        /// run is never empty. A run too large for Int32 throws OverflowException.
        /// </summary>
        private int getNum(string input)
        {
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] > '9' || input[i] < '0')
                {
                    return Convert.ToInt32(input.Substring(0, i));
                }
            }
            return Convert.ToInt32(input);
        }
    }

    public class FieldObject
    {
        public FieldDB field;
        public FarmFieldSettingDB farmFieldSetting;
    }
}
