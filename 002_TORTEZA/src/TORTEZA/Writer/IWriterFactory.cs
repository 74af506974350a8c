using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer 
{
	/// <summary>
	/// This is the abstract class which has to be implemented for a writer factory.
	/// </summary>
	public abstract class IWriterFactory
    {
		#region Public Abstract Functions
		/// <summary>
		/// To create specific Writer instance.
		/// </summary>
		/// <param name="p_objCreateParam"> Parameters required to create a Writer instance.</param>
		/// <returns> <see cref="TORTEZA.Writer.IWriter"/>(if success, otherwise null).</returns>
		public abstract IWriter CreateInstance(CreateWriterParams p_objCreateParam);
        #endregion
    }
}
