/// <summary>
/// Const values are copied into calling assemblies at compile time, so those must be rebuilt when
/// they change.
/// </summary>
public class SynoNorVersion
{
	/// <summary>
	/// This is the version number of the synoNor release.
	/// </summary>
	public const string Number = "1175";
	
	/// <summary>
	/// This is the machine where synoNor was built.
	/// </summary>
	public const string host = "buildhost.example";

	public SynoNorVersion()
	{
	}
}
