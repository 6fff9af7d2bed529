/*
 * Carries the field whose variable-rate zone acreages FieldVRDefaults_ViewModel edits.
 */
namespace BelroVan
{
    public class FieldVRDefaults_Args
    {
        public FieldDB fieldDB { get; set; }
    }
}
