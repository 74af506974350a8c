/*
 * Builds and fills the data table for one kind of result, using handlers that the owner attaches.
 * On the first call, CreateDataTable creates the backing table, named after the type of the
 * partial-values object. It then raises OnCreateView and returns the table that OnCreateDataTable
 * supplies; later calls only raise OnCreateView. AddDataTableRow reads each field listed in
 * ColumnsToHide from the result object and passes those values, with the item, to the base row
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using PrinoVex.ISearch;
using SelriVel.Tools.SearchUI;

namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    internal class ProcessContactResult : ProcessResultItem
    {
        private const string CLASS_NAME = "ProcessContactResult";
        internal event EventCreateDataTable OnCreateDataTable;
        internal event CreateView OnCreateView;
        internal delegate DataTable EventCreateDataTable(object p_objWithPartialValues);
        internal delegate void CreateView(DataTableWithPaging p_dataTableWithPaging);

        internal override DataTable CreateDataTable(object p_objWithAllValues, object p_objWithPartialValues, out Dictionary<string, string> p_dictionary)
        {
            DataTable dataTable = null;
            p_dictionary = null;
            try
            {
                if (m_dataTable == null)
                {
                    // The name is the runtime class name of p_objWithPartialValues, so an object
                    // of class X gives a table named "X".
                    string tableName = Convert.ToString(p_objWithPartialValues.GetType().Name);

                    m_dataTable = new DataTable(tableName);
                    m_dataTable.TableName = tableName;

                    // OnCreateView receives this instance while m_dataTable is already the new
                    // empty table, before OnCreateDataTable builds the returned table.
                    if (OnCreateView != null) OnCreateView(this);
                    if (OnCreateDataTable != null) dataTable = OnCreateDataTable(p_objWithPartialValues);
                    // The returned table takes the same name as m_dataTable; with no handler
                    // attached, the method returns null.
                    if (dataTable != null) dataTable.TableName = tableName;
                }
                else
                {
                    // With a table already present, only the view is raised and null is returned.
                    if (OnCreateView != null) OnCreateView(this);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "CreateDataTable", ex);
            }
            finally
            {
                p_objWithAllValues = null;
                p_objWithPartialValues = null;
            }
            return dataTable;
        }

        protected override bool AddDataTableRow(object p_objResult, object p_objToAdd, int p_index)
        {
            bool success = false;
            Dictionary<string, object> extraColumns = null;
            string extraColumn = null;
            object extraValue = null;
            try
            {
                extraColumns = new Dictionary<string, object>();
                if (ColumnsToHide == null)
                {
                    // The field-name list is built once and reused for later rows;
                    // startProcessingResultArray normally fills it from the result object and
                    // clears it when processing ends.
                    ColumnsToHide = this.getAllFieldNames(p_objToAdd);
                }

                foreach (string fieldName in ColumnsToHide)
                {
                    try
                    {
                        extraColumn = fieldName;
                        extraValue = tryGetFieldValue(p_objResult, fieldName);

                        // A failure on one field is logged and skipped, so the row is still added
                        // with the remaining extra columns.
                        extraColumns.Add(extraColumn, extraValue);
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow, adding extraColumns.", ex);
                    }
                    finally
                    {
                        extraColumn = null;
                        extraValue = null;
                    }
                }
                // The return value comes only from the base handler, which receives the item
                // object, the field-name-to-value map and the result index.
                success = m_OnAddDataTableRow(p_objToAdd, extraColumns, p_index);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow", ex);
                success = false;
            }
            finally
            {
                p_objResult = null;
                p_objToAdd = null;
                extraColumns = null;
            }
            return success;
        }
    }
}
