/*
 * Plain data holder for the assembly version, processor counts and installed memory.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Helper
{
    public class ProcessorInformation
    {
        public string AssemblyVersion { get; set; } = "";

        public int NumPhysicalProcessors { get; set; }
        public int NumCores { get; set; }
        public int NumLogicalProcessors { get; set; }
        public int InstalledGBMemory { get; set; }

        public override string ToString()
        {
            // Writes the literal prefix "AssemblyVersion" followed by the four counts; the
            // property's value is not included. Counts 1, 4, 8, 16 give
            // "AssemblyVersion.1.4.8.16".
            return String.Format("AssemblyVersion.{0}.{1}.{2}.{3}", NumPhysicalProcessors, NumCores, NumLogicalProcessors, InstalledGBMemory);
        }
    }
}
