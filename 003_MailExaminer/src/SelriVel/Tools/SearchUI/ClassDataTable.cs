/*
 * Builds a DataTable whose columns come from reflection and fills its rows from objects.
 * CreateDataTable makes one column for each public field of a full-values object. It then adds one
 * string column for each header the XML file lists for the type, but only where the partial object
 * has a public property of that name. It returns the header map to the caller. createDataRow fills
 * a row from those objects, and AddDataTableRow or InsertRowAt puts it into m_dataTable. Failures
 * are logged and become null, false or a skipped column instead of escaping.
 */
using System.Data;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Reflection;

namespace SelriVel.Tools.SearchUI
{
	public class ClassDataTable
	{
		private const string CLASS_NAME = "ClassDataTable";

		/// <summary>
		/// The row methods act on this table. CreateDataTable does not assign it, so it must be set
		/// through DataTableForBinding first; while it is null, createDataRow returns null.
		/// </summary>
		protected DataTable m_dataTable;

		/// <summary>
		/// When true, CreateDataTable adds a bool column named with one space before all other
		/// columns, and InsertValuesInDataTableRow writes getCheckBoxValue into index 0; both rely
		/// on that column coming first.
		/// </summary>
		private bool m_addCheckBoxColumn;

		public bool AddCheckBoxColumn
		{
			get
			{
				return m_addCheckBoxColumn;
			}
			set
			{
				m_addCheckBoxColumn = value;
			}
		}

		protected DataTable DataTableForBinding
		{
			get
			{
				return m_dataTable;
			}
			set
			{
				m_dataTable = value;
			}
		}

		internal bool InsertValuesInDataTableRow(ref DataRow p_dataRow, object p_objToInsertWithAllValues, object p_objWithPartialValues)
		{
			object obj = null;
			try
			{
				obj = p_objWithPartialValues;
				if (AddCheckBoxColumn)
				{
					p_dataRow[0] = getCheckBoxValue(p_objToInsertWithAllValues);
				}
				// For each column, a public field on the full object is tried first, then a public
				// property on the partial object. If both give null, the column keeps its default.
				// Example: column Subject with field Subject null and property Subject "x" gets
				// "x". The one-space checkbox column matches no member, so it keeps its value.
				foreach (DataColumn column in p_dataRow.Table.Columns)
				{
					string columnName = column.ColumnName;
					try
					{
						object propertyValue = null;
						if (p_objToInsertWithAllValues != null)
						{
							propertyValue = tryGetFieldValue(p_objToInsertWithAllValues, columnName);
						}
						if (propertyValue == null)
						{
							propertyValue = tryGetPropertyValue(obj, columnName);
						}
						if (propertyValue != null)
						{
							p_dataRow[column] = propertyValue;
						}
					}
					catch (Exception ex)
					{
						SearchUserControl.LogError("ClassDataTable", "InsertValuesInDataTableRow:  dataColumn: " + columnName, ex);
					}
				}
				return true;
			}
			catch (Exception ex2)
			{
				SearchUserControl.LogError("ClassDataTable", "InsertValuesInDataTableRow", ex2);
				return false;
			}
			finally
			{
				obj = null;
				p_objWithPartialValues = null;
			}
		}

		/// <summary>
		/// The base version always gives an unchecked box; subclasses override it to decide from
		/// the full-values object.
		/// </summary>
		protected virtual bool getCheckBoxValue(object p_objToInsertWithAllValues)
		{
			try
			{
				return false;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "getCheckBoxValue", ex);
				return false;
			}
			finally
			{
				p_objToInsertWithAllValues = null;
			}
		}

		/// <summary>
		/// Returns null when the object is null, has no public property of that name, or reading
		/// the property throws, as an indexed property does.
		/// </summary>
		protected virtual object tryGetPropertyValue(object p_objectToInsert, string p_propertyName)
		{
			object result = null;
			try
			{
				PropertyInfo property = GetProperty(p_objectToInsert, p_propertyName);
				if (property != null && string.Equals(p_propertyName, property.Name, StringComparison.OrdinalIgnoreCase))
				{
					result = property.GetValue(p_objectToInsert, null);
				}
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "tryGetPropertyValue", ex);
			}
			return result;
		}

		/// <summary>
		/// The caller must pass a non-null object. Only public fields are found; a missing field
		/// gives null.
		/// </summary>
		protected virtual object tryGetFieldValue(object p_objectToInsert, string p_fieldName)
		{
			object result = null;
			try
			{
				FieldInfo field = p_objectToInsert.GetType().GetField(p_fieldName);
				if (field != null && string.Equals(p_fieldName, field.Name, StringComparison.OrdinalIgnoreCase))
				{
					result = field.GetValue(p_objectToInsert);
				}
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "tryGetFieldValue", ex);
			}
			return result;
		}

		/// <summary>
		/// p_success stays false when m_dataTable is null or the row could not be built or added.
		/// </summary>
		protected void AddDataTableRow(object p_objResult, object p_objToAdd, out bool p_success)
		{
			p_success = false;
			try
			{
				DataRow dataRow = createDataRow(p_objResult, p_objToAdd);
				if (dataRow != null)
				{
					m_dataTable.Rows.Add(dataRow);
					p_success = true;
				}
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "AddDataTableRow", ex);
			}
			finally
			{
				p_objResult = null;
				p_objToAdd = null;
			}
		}

		/// <summary>
		/// NewRow gives a row with the table's schema and defaults that stays detached until
		/// Rows.Add or InsertAt. The local is cleared in finally after the return value has already
		/// been taken, so callers still receive the row.
		/// </summary>
		protected DataRow createDataRow(object p_objResult, object p_objToAdd)
		{
			DataRow dataRow = null;
			try
			{
				if (m_dataTable == null)
				{
					return dataRow;
				}
				dataRow = m_dataTable.NewRow();
				if (InsertValuesInDataTableRow(ref dataRow, p_objResult, p_objToAdd))
				{
					return dataRow;
				}
				return null;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "createDataRow", ex);
				return null;
			}
			finally
			{
				dataRow = null;
			}
		}

		/// <summary>
		/// A null table or an out-of-range index is logged and gives false.
		/// </summary>
		protected bool RemoveRowAt(int p_index)
		{
			try
			{
				m_dataTable.Rows.RemoveAt(p_index);
				return true;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "RemoveRowAt", ex);
				return false;
			}
		}

		/// <summary>
		/// DataRowCollection.InsertAt appends the row when p_index exceeds the row count. A
		/// negative index throws, which is logged and gives false.
		/// </summary>
		protected bool InsertRowAt(object p_objResult, object p_objToAdd, int p_index)
		{
			try
			{
				DataRow dataRow = createDataRow(p_objResult, p_objToAdd);
				if (dataRow != null)
				{
					m_dataTable.Rows.InsertAt(dataRow, p_index);
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "InsertRowAt", ex);
				return false;
			}
			finally
			{
				p_objResult = null;
				p_objToAdd = null;
			}
		}

		/// <summary>
		/// p_objWithPartialValues must not be null: its type name is read before the try, names the
		/// table and picks the XML section. A null full object adds no field columns. The table is
		/// returned even when a later step fails, so it may lack columns. p_dictionary stays null
		/// if an exception occurs before ReadXML returns.
		/// </summary>
		internal virtual DataTable CreateDataTable(object p_objWithAllValues, object p_objWithPartialValues, out Dictionary<string, string> p_dictionary)
		{
			string name = p_objWithPartialValues.GetType().Name;
			DataTable dataTable = new DataTable(name);
			p_dictionary = null;
			DataColumn dataColumn = null;
			if (m_addCheckBoxColumn)
			{
				dataColumn = new DataColumn(" ", typeof(bool));
				dataColumn.DefaultValue = null;
				dataTable.Columns.Add(dataColumn);
				dataColumn = null;
			}
			FieldInfo[] array = null;
			try
			{
				if (p_objWithAllValues != null)
				{
					array = p_objWithAllValues.GetType().GetFields();
					FieldInfo[] array2 = array;
					foreach (FieldInfo fieldInfo in array2)
					{
						// Field columns are typed object so any field value fits; their default is
						// an empty string.
						dataColumn = new DataColumn(fieldInfo.Name, typeof(object));
						dataColumn.DefaultValue = string.Empty;
						dataTable.Columns.Add(dataColumn);
						dataColumn = null;
					}
				}
				p_dictionary = ReadXML(name);
				// A header key that already exists as a field column makes Columns.Add throw. The
				// key is logged and skipped, and the field column stays.
				foreach (string key in p_dictionary.Keys)
				{
					try
					{
						if (HasProperty(p_objWithPartialValues, key))
						{
							dataColumn = new DataColumn(key, typeof(string));
							dataColumn.DefaultValue = string.Empty;
							dataTable.Columns.Add(dataColumn);
							dataColumn = null;
						}
					}
					catch (Exception ex)
					{
						SearchUserControl.LogError("ClassDataTable", "CreateDataTable", ex);
					}
				}
			}
			catch (Exception ex2)
			{
				SearchUserControl.LogError("ClassDataTable", "CreateDataTable", ex2);
			}
			finally
			{
				array = null;
			}
			return dataTable;
		}

		/// <summary>
		/// Decrypts the headers file and maps each Property element under the p_name element inside
		/// Headers from its name attribute to its inner text. Empty decrypted text gives an empty
		/// map. A duplicate name or a missing attribute throws; the catch logs it and returns the
		/// entries added so far.
		/// </summary>
		private Dictionary<string, string> ReadXML(string p_name)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			try
			{
				string text = new TORTEZA.MailExaminerCommon.FileProtection().DecryptXMLFile(MessageClass.m_gridViewHeadersXMLFileName);
				if (!string.IsNullOrEmpty(text))
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(text);
					XmlNodeList xmlNodeList = xmlDocument.SelectNodes("Headers//" + p_name + "/Property");
					foreach (XmlNode item in xmlNodeList)
					{
						dictionary.Add(item.Attributes["name"].Value, item.InnerText);
					}
				}
				return dictionary;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "ReadXMLError in reading XML file (\"GridViewHeaders.xml\") at path" + MessageClass.m_gridViewHeadersXMLFileName, ex);
				return dictionary;
			}
		}

		public bool HasProperty(object objectToCheck, string propertyName)
		{
			try
			{
				return GetProperty(objectToCheck, propertyName) != null;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "HasProperty", ex);
				return false;
			}
		}

		/// <summary>
		/// A null object gives null. Lookup covers public properties only and is case-sensitive. An
		/// ambiguous match, such as a property hidden with new, is logged and gives null.
		/// </summary>
		public PropertyInfo GetProperty(object objectToCheck, string propertyName)
		{
			try
			{
				if (objectToCheck == null)
				{
					return null;
				}
				Type type = objectToCheck.GetType();
				return type.GetProperty(propertyName);
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("ClassDataTable", "GetProperty", ex);
				return null;
			}
		}
	}
}
