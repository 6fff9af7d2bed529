namespace RenraTec.Models
{
    /// <summary>
    /// A full path in the device's own form, as System.IO takes it.
    /// </summary>
    public class FilePathDevice : ExtendableString
    {
        public FilePathDevice(string str) : base(str)
        {
        }
    }
}
