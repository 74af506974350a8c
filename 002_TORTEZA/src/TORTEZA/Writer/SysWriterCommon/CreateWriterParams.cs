namespace TORTEZA.Writer.SysWriterCommon
{
	/// <summary>
	/// The parameters handed to <see cref="TORTEZA.Writer.IWriterFactory.CreateInstance"/> when a
	/// writer is created.
	/// </summary>
	public class CreateWriterParams
	{
		#region Public Variables
		/// <summary>
		/// The path the writer works in (the HTML writer takes it as its root folder).
		/// </summary>
		public string p_strPath;
		#endregion
	}
}
