/*
 * Validates form input by a type keyword using regular expressions. It returns 1 when the value is
 * valid, 0 for an empty string, and a negative code per type on failure, from -1 for plain through
 * -7 for postalcode. Unknown type keywords return 1.
 */
using System.Text.RegularExpressions;

namespace BelroVan
{
    public static class InputChecker
    {

        //As some phone number, rate value, rate unit, name, postalcode are not mandatory inputs, empty string should return 0
        public static int CheckInput(string inputvalue, string type)
        {
            // inputvalue must not be null, since Equals is called on it.
            if (inputvalue.Equals(""))
                return 0;


            switch (type)
            {
                case "plain":
                    Regex regexPlain = new Regex(@"^[a-zA-Z0-9\s\(\)\-]+$");
                    if (!regexPlain.Match(inputvalue).Success) return -1;
                    break;
                case "phone":
                    // Ten digits in 3-3-4 groups, with at most one dash, dot or space between
                    // groups, such as "123.456.7890" or "1234567890".
                    Regex regexPhone = new Regex(@"^([0-9]{3})[-. ]?([0-9]{3})[-. ]?([0-9]{4})$");
                    if (!regexPhone.Match(inputvalue).Success) return -2;
                    break;
                case "email":
                    Regex regexEmail = new Regex(@"^(\w)+(\.\w+)*@(\w)+((\.\w{2,3}){1,3})$");
                    if (!regexEmail.Match(inputvalue).Success) return -3;
                    break;

                case "rate":
                    // The pattern is not anchored at the start, so any value ending in a digit
                    // passes, such as "abc5".
                    Regex regex = new Regex(@"\d$");
                    if (!regex.Match(inputvalue).Success) return -4;
                    break;
                case "rateunit":
                    Regex regexPlainRateUnit = new Regex(@"^[a-zA-Z0-9\s\(\)\-\/]+$");
                    if (!regexPlainRateUnit.Match(inputvalue).Success) return -5;
                    break;
                case "name":
                    // Letters only, so a value with a hyphen or a space returns -6.
                    Regex regexName = new Regex(@"^[a-zA-Z]+$");
                    if (inputvalue == null || inputvalue.Length == 0 || !regexName.Match(inputvalue).Success) return -6;
                    break;
                case "postalcode":
                    // Letter, digit, letter, optional whitespace, digit, letter, digit. The first
                    // letter comes from a narrower set than the other two.
                    Regex regexPostalCode = new Regex(@"^[abceghjklmnprstvxyABCEGHJKLMNPRSTVXY]\d[abceghjklmnprstvxyABCEGHJKLMNPRSTVWXYZ]\s?\d[abceghjklmnprstvxyABCEGHJKLMNPRSTVWXYZ]\d$");
                    if (!regexPostalCode.Match(inputvalue).Success) return -7;
                    break;
            }

            return 1;
        }
    }
}
