/*
 * Routes exceptions to debug handling that only acts when the Hostname development-machine check
 * returns true.
 */
using System;

namespace RenraTec.Helper
{
    public class SpecialException
    {
        static public void DalvoriaException(Exception e)
        {
            Hostname.IsADevelopmentComputerOfDalvoriaBraleFens();
        }

        static public void DalvoriaEmailException(Exception e)
        {
            if (Hostname.IsADevelopmentComputerOfDalvoriaBraleFens())
            {
                // Sends the exception text plus its stack trace through Email.sendDebugEmail only
                // when that check passes; otherwise nothing happens.
                Email.sendDebugEmail(e.ToString() + "\nStacktrace is: " + e.StackTrace);
            }
        }

        static public void DalvoriaEmailException(string message, Exception e)
        {
            if (Hostname.IsADevelopmentComputerOfDalvoriaBraleFens())
            {
                // Same as the previous method, with the caller's message placed before the
                // exception text.
                Email.sendDebugEmail(message + "\n" + e.ToString() + "\nStacktrace is: " + e.StackTrace);
            }
        }
    }
}
