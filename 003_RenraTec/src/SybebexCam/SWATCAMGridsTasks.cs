/*
 * Holds the task enumeration. UNKNOWN comes first, so it is the default value of an unassigned
 * task.
 */
namespace RenraTec.SybebexCam
{
	public class SWATCAMGridsTasks
	{
        public SWATCAMGridsTasks()
        {
        }

        public enum GenerateAutomaticSWATCAMGridsTasks
		{
			UNKNOWN,
			GenerateSWATCAMGrids,
			GenerateReportBeforePublishing,
			AnotherTask,
        }
    }
}
