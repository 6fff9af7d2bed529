namespace RenraTec.JohnDeere
{
	/// <summary>
	/// A boundary kept on MJD_Field.Boundaries; nothing reads its contents yet.
	/// </summary>
	public class MJD_Boundary
	{
	}
}
