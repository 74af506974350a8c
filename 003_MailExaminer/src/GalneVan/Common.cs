using System.Drawing;
using System.Drawing.Text;
namespace GalneVan
{
	/// <summary>
	/// This class holds all the commonly used static methods / variables
	/// Mostly used by all.
	/// </summary>
	public class Common
	{
		/// <summary>
		/// This is the focus color which is a flavor for focus indication.
		/// </summary>
		public static Color FocusColor = Color.Red;
		/// <summary>
		/// Satellite DLL Name.
		/// </summary>
		public static string SatelliteDllName = "SatelliteAssembly.dll";

		/// <summary>
		/// Name of the embedded image inside the satellite DLL. Embedded resource names match only
		/// exactly, including the namespace prefix and letter case.
		/// </summary>
		public static string SatelliteButtonImage = "SatelliteAssembly.OUTLOOKBUTTONHIGHLIGHT.png";
	}
}
