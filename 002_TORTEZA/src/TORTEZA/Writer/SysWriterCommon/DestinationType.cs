namespace TORTEZA.Writer.SysWriterCommon
{
	/// <summary>
	/// Destination file types that need no writer plug-in (EML is written by the examiner itself).
	/// </summary>
	public enum DestinationType
	{
		EML
	}
}
