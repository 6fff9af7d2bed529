/*
 * Reports Environment.UserInteractive: true for a process in an interactive user session, false
 * for example in a Windows service.
 */
using System;

namespace RenraTec.Helper
{
    public class RunningMode
    {
        public static bool ConsoleMode()
        {
            if(Environment.UserInteractive)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
