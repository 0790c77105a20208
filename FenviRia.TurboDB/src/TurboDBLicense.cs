namespace FenviRia.TurboDB
{
	using System.ComponentModel;

	/// <summary>
	/// The licence <see cref="TurboDBLicenseProvider"/> grants: it carries the key it was made from.
	/// </summary>
	public class TurboDBLicense : License
	{
		private string key;

		public TurboDBLicense(TurboDBLicenseProvider provider, string key)
		{
			this.key = key;
		}

		public override string LicenseKey
		{
			get { return key; }
		}

		public override void Dispose()
		{
		}
	}
}
