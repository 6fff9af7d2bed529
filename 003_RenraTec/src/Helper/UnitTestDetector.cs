using System;
using System.Runtime.InteropServices;

namespace RenraTec.Helper
{
    public class UnitTestDetector
    {
        static bool hasBeenRunThisTime;    // have I worked out at least once whether we are running in NUnit or not? Don't want to check it over and over.
        static bool runningFromNUnit;     // first time the IsRunningFromNUnit method is run, runningFromNUnit will be set in there

        public static bool IsRunningFromNUnitOnWindowsX64CompiledForX86orX64()
        {
           

            bool IsWindowsX64 = false;
            // First, must be Windows not Linux, and second, must be x64 CPU architecture on the operating system running this code, not this processes architecture.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && RuntimeInformation.OSArchitecture == Architecture.X64 )
            {
                // Must also be running as x86 or x64
                if (RuntimeInformation.ProcessArchitecture == Architecture.X86 || RuntimeInformation.ProcessArchitecture == Architecture.X64)
                {
                    IsWindowsX64 = IsRunningFromNUnit();
                }
            }

            return IsWindowsX64;
            
        }

        public static bool IsRunningFromNUnit()
        {


            if (hasBeenRunThisTime)
            {
                // Already been checked this runtime, dont need to check again.
                return runningFromNUnit;
            }

            foreach (var assem in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assem.FullName.ToLowerInvariant().StartsWith("nunit.framework"))
                {
                    runningFromNUnit = true;
                    hasBeenRunThisTime = true;
                    break;
                }
            }
            hasBeenRunThisTime = true;
            return runningFromNUnit;
            
        }
    }
}
