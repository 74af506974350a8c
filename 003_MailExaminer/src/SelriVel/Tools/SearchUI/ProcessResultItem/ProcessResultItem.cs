using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Text;
using SelriVel.Tools.SearchUI;
using SelriVel.Tools.SearchUI.ProcessResultItem;

namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    /// <summary>
    /// A class that process the result array that is returned by the Reader library.
    /// This class is inherited by the ProcessUserResult class or the ProcessResult class.
    /// </summary>
    public class ProcessResultItem : DataTableWithPaging
    {
        private string CLASS_NAME = "ProcessResultItem";
        ManualResetEvent m_StopSearchManualResetEvent = new ManualResetEvent(false);
        internal event DataTableCreated OnDataTableCreated;              // event fired when the DataTable has been defined.
        internal event GetResultObject OnGetResultObject;                // event fired when the ResultItem object is required
        internal event ShowProcessing OnShowProcessing;                  // event fired when the processing indicator has to be set
        internal event HideProcessing OnHideProcessing;                  // event fired when the processing indicator has to be hidden

        internal delegate void DataTableCreated(DataTableWithPaging p_dataTableWithPaging, Dictionary<string, string> visibleColumnsDictionary); // make cell visibility configurable

        /// <summary>
        /// A delegate for retrieving a ResultItem object
        /// </summary>
        /// <param name="p_ID">
        /// The unique ID of the object to be returned.
        /// If null, then the first object will be returned.
        /// </param>
        /// <returns>
        /// The object with the given objectID.
        /// </returns>
        internal delegate object GetResultObject(object p_ID);

        /// <summary>
        /// A delegate for hiding the processing indicator.
        /// </summary>
        /// <param name="p_tableName">
        /// The name of the table to be hidden.
        /// </param>
        internal delegate void HideProcessing(string p_tableName);

        /// <summary>
        /// A delegate for showing the processing indicator.
        /// </summary>
        /// <param name="p_tableName">
        /// The name of the table in which the indicator has to be displayed
        /// </param>
        internal delegate void ShowProcessing(string p_tableName);

        #region "Properties"
        private bool m_isInProcess;
        public bool IsInProcess
        {
            get { return m_isInProcess; }
            set { m_isInProcess = value; }
        }

        protected string m_uniqueColumnName = string.Empty;
        public string HashCodeColumnName
        {
            get { return m_uniqueColumnName; }
            set { m_uniqueColumnName = value; }
        }

        private bool m_isItemFound;
        public bool isItemFound
        {
            get { return m_isItemFound; }
            set { m_isItemFound = value; }
        }

        public ManualResetEvent StopSearchManualResetEvent
        {
            get { return m_StopSearchManualResetEvent; }
            set { m_StopSearchManualResetEvent = value; }
        }

        protected internal PrinoVex.ISearch.ISearch.Result[] m_ResultArray;
        protected ArrayList m_deduplicateResultArray;

        protected bool m_isDuplicatesRemoved;
        #endregion

        /// <summary>
        /// This function returns a string that will be displayed
        /// on the right hand of the processing bar.
        /// It indicates the number of results found.
        /// </summary>
        /// <returns></returns>
        protected override string GetFoundCountString()
        {
            string message = string.Empty;
            try
            {
                // The count shown is TotalItemsFoundCount, which removeDuplicates sets to the
                // number of unique hits; the whole result array is not counted here.
                message = Convert.ToString(TotalItemsFoundCount);
                if (m_isDuplicatesRemoved)
                {
                    // With duplicates hidden, the hidden count is the full array length minus the
                    // shown count. For example, 120 hits of which 95 are unique gives "95 " plus
                    // the localized label plus "25]".
                    message += " " 
                        + MessageClass.m_objLocalLibrary.GetString(
                        "SEARCHUSERCONTROL_LABEL_FORMATEDSTRING", MessageClass.SELECTED_LANGUAGE) 
                        + Convert.ToString(m_ResultArray.Length - TotalItemsFoundCount) + "]";
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFoundCountString", ex);
            }
            return message;
        }

        /// <summary>
        /// This function resets the member variables.
        /// </summary>
        internal override void Reset()
        {
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "Reset", "Start");
                if (m_dataTable != null && m_dataTable.Rows != null)
                {
                    m_dataTable.Rows.Clear();
                }
                m_ResultArray = null;
                m_isItemFound = false;
                m_isInProcess = false;
                m_isDuplicatesRemoved = false;
                // A fresh search needs the stop event unsignalled again, because ProcessResult
                // signals it when each result array is done.
                m_StopSearchManualResetEvent.Reset();
                // Checked rows belong to the previous result set, so they are cleared here;
                // getCheckBoxValue treats null as nothing checked.
                CheckedRows = null;
                base.Reset();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", ex);
            }
            finally
            {
                SearchUserControl.LogInfo(CLASS_NAME, "Reset", "End");
            }
        }

        /// <summary>
        /// This function retrieves a row and fires an event to get 
        /// the corresponding Item object.
        /// </summary>
        /// <param name="p_index"></param>
        /// <param name="p_success"></param>
        private void GetDataRow(int p_index, bool p_success)
        {
            PrinoVex.ISearch.ISearch.Result result = null;
            try
            {
                if (m_ResultArray.Length > p_index)
                {
                    result = m_ResultArray[p_index];
                    object itemID = result.ItemID;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetDataRow: fire event OnRequestResultItemObject()", ex);
            }
            finally
            {
                result = null;
            }
        }

        /// <summary>
        /// This function is called when a result array is recieved from the reader.
        /// </summary>
        /// <param name="p_ResultArray">The result array returned.</param>
        public void ProcessResult(object p_ResultArray)
        {
            PrinoVex.ISearch.ISearch.Result[] result = null;

            try
            {
                // isItemFound is true only while this call is running, and the finally block
                // always clears it.
                m_isItemFound = true;
		result = (PrinoVex.ISearch.ISearch.Result[])p_ResultArray;
                if (result == null)
                {
                    return;
                }
                m_ResultArray = result as PrinoVex.ISearch.ISearch.Result[];
                    //Set stop search event after completion of result processing  
                    startProcessingResultArray();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResult", ex);
            }
            finally
            {
                m_isItemFound = false;
                // The event is signalled on every exit path, including a null array and an
                // exception, so anything waiting on StopSearchManualResetEvent is always released.
                m_StopSearchManualResetEvent.Set();
                result = null;
            }
        }

        /// <summary>
        /// This function processes the result array, gets the object data
        /// into the DataTable and displays it to the user.
        /// </summary>
        private void startProcessingResultArray()
        {
            PrinoVex.ISearch.ISearch.Result[] resultArray = null;
            SearchUserControl.LogInfo(CLASS_NAME, "startProcessingResultArray", "Start");
            try
            {
                if (m_ResultArray == null)
                {
                    return;
                }
                IsInProcess = true;
                resultArray = m_ResultArray;

                // The total counts every hit, not only those loaded onto the first page.
                TotalItemsFoundCount = resultArray.Length;
                // If a table already exists from an earlier pass, the view is rebuilt before rows
                // are added. With no OnDataTableCreated handler, CreateDataTable is called with
                // null objects, so the override must accept nulls when its table already exists.
                if (m_dataTable != null)
                {
                    if (OnDataTableCreated != null)
                    {
                        OnDataTableCreated(this, null);
                    }
                    else
                    {
                        Dictionary<string, string> dictionary = null;                                                               // make cell visibility configurable
                        CreateDataTable(null, null, out dictionary);
                        dictionary = null;
                    }

                    if (OnShowProcessing != null) OnShowProcessing(TableName);
                }

                // Only the first PagingSize hits are fetched here, and a negative PagingSize loads
                // them all. The index stays the position in m_ResultArray, so rows keep their
                // place in the result array.
                for (int index = 0; (PagingSize < 0 || index < PagingSize) && index < m_ResultArray.Length; index++)
                {
                    object objResult = null;
                    object objToAdd = null;
                    try
                    {
                        // Stop is checked before each fetch, so a cancelled search keeps the rows
                        // already added.
                        if (Stop) break;

                        // Hits whose item cannot be fetched are skipped without adding a row, so
                        // the table can hold fewer rows than the page size.
                        if (TryFetchObject(index, out objResult, out objToAdd) == false)
                        {
                            continue;
                        }

                        if (objToAdd != null && objResult != null)
                        {
                            // The table is built lazily from the first item fetched, because its
                            // columns come from that object's type.
                            if (m_dataTable == null)
                            {
                                Dictionary<string, string> dictionary = null;                                                   // make cell visibility configurable
                                // The result object's public field names become extra row columns;
                                // AddDataTableRow reads them through ColumnsToHide.
                                ColumnsToHide = this.getAllFieldNames(objResult);
                                m_dataTable = CreateDataTable(objResult, objToAdd, out dictionary);
                                // From here on, log entries carry the concrete class and item type
                                // names, so they can tell tables apart.
                                CLASS_NAME = Convert.ToString(this.GetType().Name) + ", Table Name: " + objToAdd.GetType().Name;

                                if (OnDataTableCreated != null)
                                {
                                    SearchUserControl.LogInfo(CLASS_NAME, "startProcessingResultArray", "OnDataTableCreated,  tableName:" + m_dataTable.TableName);
                                    OnDataTableCreated(this, dictionary);                                                   // make cell visibility configurable
                                    dictionary = null;
                                }

                                if (OnShowProcessing != null) OnShowProcessing(TableName);
                            }

                            AddDataTableRow(objResult, objToAdd, index);
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "startProcessingResultArray", ex);
                    }
                    finally
                    {
                        objToAdd = null;
                        objResult = null;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "startProcessingResultArray", ex);
            }
            finally
            {
                resultArray = null;
                IsInProcess = false;
                // ColumnsToHide is cleared so the next table build or row add works out the field
                // names again.
                this.ColumnsToHide = null;
                if (OnHideProcessing != null) OnHideProcessing(TableName);
                // This runs even after a failure, so listeners always learn that the table update
                // has finished.
                m_OnDataTableUpdateComplete(); //event 
                SearchUserControl.LogInfo(CLASS_NAME, "startProcessingResultArray", "End");
            }
        }

        /// <summary>
        /// Overrides this funciton from the base class.
        /// This is required for getting the checkbox value.
        /// </summary>
        /// <param name="p_objToInsertWithAllValues"></param>
        /// <returns></returns>
        protected override bool getCheckBoxValue(object p_objToInsertWithAllValues)
        {
            try
            {
                object id = null;
                try
                {
                    // Only Result objects can be checked. A row is pre-checked when its ItemID is
                    // among the CheckedRows of the current result set.
                    if (p_objToInsertWithAllValues is PrinoVex.ISearch.ISearch.Result)
                    {
                        id = (p_objToInsertWithAllValues as PrinoVex.ISearch.ISearch.Result).ItemID;
                        if (CheckedRows != null && this.CheckedRows.Contains(id))
                        {
                            return true;
                        }
                    }

                }
                catch (Exception ex)
                {
                    SearchUserControl.LogError(CLASS_NAME, "getCheckBoxValue", ex);
                }
                finally
                {
                    id = null;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getCheckBoxValue", ex);
            }
            finally
            {
                p_objToInsertWithAllValues = null;
            }
            return false;
        }

        /// <summary>
        /// This function requests for an item object from the search control.
        /// </summary>
        /// <param name="p_ItemId">The unique ID of the object.</param>
        /// <returns>The corresponding object.</returns>
        private object GetItem(object p_ItemId)
        {
            object objToAdd = null;
            try
            {
                if (OnGetResultObject != null)
                {
                    // With no handler attached, the result is null and TryFetchObject reports the
                    // hit as not fetchable.
                    objToAdd = OnGetResultObject(p_ItemId);
                }

                return objToAdd;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetItem", ex);
                return objToAdd;
            }
            finally
            {
                objToAdd = null;
                p_ItemId = null;
            }
        }

        /// <summary>
        /// This function gets the names of all the public fields in an object.
        /// These names are required for data binding when the DataTable is created.
        /// </summary>
        /// <param name="result">The object.</param>
        /// <returns></returns>
        protected string[] getAllFieldNames(object result)
        {
            List<string> fieldNameList = new List<string>();
            try
            {
                // GetFields returns only public fields, so private fields and properties never
                // become columns.
                FieldInfo[] resultFieldArray = result.GetType().GetFields();

                foreach (FieldInfo item in resultFieldArray)
                {
                    fieldNameList.Add(item.Name);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getAllFieldNames", ex);
            }

            return fieldNameList.ToArray();
        }

        public override void UpdateDataTable(object p_dataTableUpdateEventArgs)
        {
            try
            {
                // An update that arrives while loading or de-duplicating is in progress is ignored
                // rather than queued.
                if (this.IsInProcess) return;
                IsInProcess = true;
                if (OnShowProcessing != null) OnShowProcessing(TableName);
                base.UpdateDataTable(p_dataTableUpdateEventArgs);
                // If base.UpdateDataTable throws, the catch block clears IsInProcess instead.
                IsInProcess = false;

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "UpdateDataTable", ex);
                IsInProcess = false;
            }
            finally
            {
                p_dataTableUpdateEventArgs = null;
                if (OnHideProcessing != null) OnHideProcessing(TableName);
            }
        }

        /// <summary>
        /// Overriden this function to access objects obtained after processing result array.
        /// </summary>
        /// <param name="p_index"></param>
        /// <param name="p_objResult"></param>
        /// <param name="p_objToAdd"></param>
        internal override bool TryFetchObject(int p_index, out object p_objResult, out object p_objToAdd)
        {
            p_objResult = null;
            p_objToAdd = null;
            PrinoVex.ISearch.ISearch.Result result = null;
            try
            {
                // An index past the end of the array returns false instead of throwing.
                if (m_ResultArray.Length > p_index)
                {
                    result = m_ResultArray[p_index];
                }
                if (result != null && result.ItemID != null)
                {
                    p_objToAdd = GetItem(result.ItemID);
                }

                if (p_objToAdd == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "TryFetchObject", ex);
                return false;
            }
            finally
            {
                // p_objResult is set even when fetching the item fails, so callers get the raw
                // Result whenever one exists at that index.
                if (result != null)
                {
                    p_objResult = result;
                }
                result = null;
            }
        }

        internal void RemoveDuplicates()
        {
            try
            {
                // De-duplication runs on a pool thread so the UI thread is not blocked. Handlers
                // of OnShowProcessing and OnHideProcessing are therefore called from that pool
                // thread.
                ThreadPool.QueueUserWorkItem(removeDuplicates, null);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveDuplicates", ex);
            }
        }

        protected virtual void removeDuplicates(object sender)
        {
            System.Collections.Generic.List<object> hashCodeCheckList = new System.Collections.Generic.List<object>();
            try
            {
                m_isInProcess = true;
                if (OnShowProcessing != null) OnShowProcessing(this.TableName);
                // The flag is set before the null check, so the count string reports duplicates
                // removed even when there is no result array.
                m_isDuplicatesRemoved = true;
                m_deduplicateResultArray = new ArrayList();

                if (m_ResultArray == null) return;
                ClearDataTable();
                for (int index = 0; index < this.m_ResultArray.Length; index++)
                {
                    object hashCode = null;
                    try
                    {
                        #region Optimized Code
                        // A hit is unique by the value of the field named in HashCodeColumnName.
                        // Hits where that value is null are dropped entirely, not kept.
                        hashCode = tryGetFieldValue(this.m_ResultArray[index], m_uniqueColumnName);
                        // List.Contains is a linear search, so this pass costs O(n²) over the
                        // hits.
                        if (hashCode != null && !hashCodeCheckList.Contains(hashCode))
                        {
                            hashCodeCheckList.Add(hashCode);
                            this.m_deduplicateResultArray.Add(this.m_ResultArray[index] as PrinoVex.ISearch.ISearch.Result);
                        #endregion

                        // Only unique hits fill the first page. The row index passed on is still
                        // the hit's position in the full array.
                        if ((PagingSize < 0 || this.m_dataTable.Rows.Count < this.PagingSize))
                        {
                            object objResult = null;
                            object objToAdd = null;
                            try
                            {

                                this.TryFetchObject(index, out objResult, out objToAdd);
                                this.AddDataTableRow(objResult, objToAdd, index);
                            }
                            finally
                            {
                                objToAdd = null;
                                objResult = null;
                            }
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        hashCode = null;
                    }
                }

                // From now on the shown total is the unique count, which GetFoundCountString
                // subtracts from the array length.
                TotalItemsFoundCount = this.m_deduplicateResultArray.Count;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveDuplicates", ex);
            }
            finally
            {
                hashCodeCheckList = null;
                m_isInProcess = false;
                if (OnHideProcessing != null) OnHideProcessing(TableName);
            }
        }

        internal void ShowDuplicates()
        {
            try
            {
                if (this.m_ResultArray == null) return;
                ClearDataTable();
                m_isDuplicatesRemoved = false;
                // Reloads the first page from the full array. startProcessingResultArray resets
                // the total to the full length.
                this.startProcessingResultArray();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveDuplicates", ex);
            }
        }
    }
}
