/*
 * Holds an error message with an optional error type. The message can only be set through a
 * constructor.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyMaps_Error
    {
        public string Message { get; private set; } = "";
        public HydrologyMaps_Error_Type ErrorType;
        /// <summary>
        /// Leaves ErrorType at the default value of its enum type.
        /// </summary>
        public HydrologyMaps_Error(string message)
        {
            Message = message;
        }

        public HydrologyMaps_Error(HydrologyMaps_Error_Type errorType, string message)
        {
            ErrorType = errorType;
            Message = message;
        }
    }
}
