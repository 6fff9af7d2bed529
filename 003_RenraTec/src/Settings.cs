namespace RenraTec.Settings
{
    /// <summary>
    /// Shared settings, imported with `using static`; no member is read yet.
    /// </summary>
    public static class Settings
    {
    }
}
