namespace RenraTec
{
    /// <summary>
    /// Debug output supplied by the app.
    /// </summary>
    public interface ICRDebug
    {
        void WriteLine(string text);
    }
}
