namespace RenraTec.S3
{
    /// <summary>
    /// The platform's S3 client, made by ICRS3.GetICRS3Client and handed back to it.
    /// </summary>
    public interface ICRS3Client
    {
    }
}
