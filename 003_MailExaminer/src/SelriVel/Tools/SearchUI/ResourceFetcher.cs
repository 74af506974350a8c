using System; 
using System.Reflection; 
namespace SelriVel.Tools.SearchUI {
	/// -----------------------------------------------------------------------------
	/// <summary>
	/// Description: The class that handles retrieval of localized text via resource keys and field names
	/// </summary>
	/// -----------------------------------------------------------------------------	
	public class ResourceFetcher {
		private string CLASS_NAME = "ResourceFetcher";

		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <param name="p_name">The resource key.</param>
		/// <returns>returns the localized message</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			
		public static string GetString(string p_name) {			
			string returnVal = string.Empty;
			// With no library loaded the caller gets an empty string, never null from this method.
			if( MessageClass.m_objLocalLibrary != null) {
				returnVal = MessageClass.m_objLocalLibrary.GetString(p_name, MessageClass.SELECTED_LANGUAGE); 
			}
			return returnVal;
		}


		/// <summary>
		/// Gets the string value.
		/// </summary>
		/// <param name="p_name">The name.</param>
		/// <returns>returns the localized message</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			
		public static string GetStringValue(string p_name) {			
			string returnVal = string.Empty;
			if( MessageClass.m_objLocalLibrary != null) {
				// The field name is turned into a resource key first, so an unknown field name
				// looks up an empty key rather than failing.
				returnVal = MessageClass.m_objLocalLibrary.GetString(tryGetFieldValue(p_name), MessageClass.SELECTED_LANGUAGE); 
			}
			return returnVal;
		}

		/// <summary>
		/// Tries the get field value.
		/// </summary>
		/// <param name="p_fieldName">The field name.</param>
		/// <returns>Resourcekey</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			
		protected static string tryGetFieldValue(string p_fieldName) {

            ResourceMapper resource = null;
			//check if the resource contains the field (l_resource["keyname"]
			string returnVal = string.Empty;
			try {
                resource = new ResourceMapper();
				//use reflection to grab the field value
				FieldInfo fieldInfo = resource.GetType().GetField(p_fieldName);

				if( fieldInfo != null ) {
					// GetField with no binding flags matches only by exact case, so this check
					// always passes once a field is found; a name differing only in case gives no
					// field and an empty key.
					if( string.Equals( p_fieldName, fieldInfo.Name, StringComparison.OrdinalIgnoreCase) ) {		
						returnVal = Convert.ToString(fieldInfo.GetValue(resource));
					}
				}                
			} catch(Exception ex) {
                // Any reflection or conversion error is logged and leaves the key empty instead of
                // reaching the caller.
                SearchUserControl.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, "tryGetFieldValue", ex);
			} finally {
                resource = null;
			}
			return returnVal;
		}
	}//class
}//namespace
