namespace CropPro_Android
{
    /// <summary>
    /// Process-wide values of the Android screens. ActivityArg carries the arguments for the next
    /// activity to be started; each activity checks its type before reading it.
    /// </summary>
    public static class AndroidGlobal
    {
        public static object ActivityArg { get; set; }
    }
}
