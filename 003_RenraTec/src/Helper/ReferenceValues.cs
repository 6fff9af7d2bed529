/*
 * Two fixed latitude/longitude reference points, held as public static fields that any caller can
 * reassign at run time.
 */
namespace RenraTec.Helper
{
    public static class ReferenceValues
    {
        public static double CroppersLatitude = 52.40924;
        public static double CroppersLongitude = -104.446837;
        public static double AgInMotionCentroidLatitude = 52.354414;
        public static double AgInMotionCentroidLongitude = -107.06571;
    }
}
