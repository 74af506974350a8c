using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PrinoVex.ISearch;
using SYSLocalLibrary;
using TORTEZA.SysMessagingItems;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// The Search panel the examiner shows: the global keyword and the query builder
    /// (FiltersUserControl), the search, stop, save, open, close and auto-preview buttons, a result
    /// tab for each item type and a preview of the selected item. It drives SearchUI's
    /// BusinessLogic and asks the host, through its events, to search and to load the items hit.
    /// </summary>
    public class SearchUserControl : UserControl
    {
        private const string CLASS_NAME = "SearchUserControl";

        private static readonly Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");

        #region Events of the host

        public delegate void StartSearchEventHandler(Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_Filters, out ISearch.Result[] p_ResultArray);
        public event StartSearchEventHandler OnSearchClick;

        public delegate void requestResultObjectEventHandler(object p_ID, out object p_resultItem);
        public event requestResultObjectEventHandler OnResultRequest;

        public delegate void GetFolderIDs(out List<string> p_folderIdArray);
        public event GetFolderIDs OnGetFolderID;

        public delegate void SelectFolders(List<string> p_folderIdArray);
        public event SelectFolders OnSelectFolders;

        public delegate void SearchProcessStarted();
        public event SearchProcessStarted OnSearchStarted;

        public delegate void SearchProcessCompleted();
        public event SearchProcessCompleted OnSearchCompleted;

        public delegate void ShowProcessing();
        public event ShowProcessing OnShowProcessing;

        public delegate void HideProcessing();
        public event HideProcessing OnHideProcessing;

        public delegate void StopSearchEngine();
        public event StopSearchEngine OnStopSearchEngine;

        public delegate ContextMenuStrip GetContextMenuObject();
        public event GetContextMenuObject OngettingContextMenuObj;

        #endregion

        #region Controls and state

        private BusinessLogic m_objBusinessLogic;
        private FiltersUserControl m_objFiltersUserControl;
        private ToolStrip toolStripSearch;
        private ToolStripTextBox txtSearchWord;
        private ToolStripButton btnSearch;
        private ToolStripButton btnStop;
        private ToolStripComboBox cmbResultName;
        private ToolStripButton btnSaveResult;
        private ToolStripButton btnOpenResult;
        private ToolStripButton btnCloseResult;
        private ToolStripButton btnAutoPreview;
        private ToolStripLabel lblFoundCount;
        private Panel pnlFilters;
        private SplitContainer splitResults;
        private TabControl tabResults;
        private TextBox txtPreview;
        private readonly Dictionary<DataTableWithPaging, ListViewForResults> m_dictResultViews = new Dictionary<DataTableWithPaging, ListViewForResults>();
        private volatile bool m_blnSearchRunning;

        #endregion

        #region Properties

        public ContextMenuStrip GridViewContextMenu { get; set; }

        public string PreviewFolderPath
        {
            get { return MessageClass.str_AppFilePreviewPath; }
            set { MessageClass.str_AppFilePreviewPath = value; }
        }

        public string AttachmentIconPathXML
        {
            get { return MessageClass.m_AttachIconPathXML; }
            set { MessageClass.m_AttachIconPathXML = value; }
        }

        public string Image_NoPreviewAvailableFilePath
        {
            get { return MessageClass.str_Image_NoPreviewAvailableFilePath; }
            set { MessageClass.str_Image_NoPreviewAvailableFilePath = value; }
        }

        public new string ProductName
        {
            get { return MessageClass.PRODUCT_NAME; }
            set { MessageClass.PRODUCT_NAME = value; }
        }

        public string AppStoragePath
        {
            get { return MessageClass.m_AppStoragePath; }
            set { MessageClass.m_AppStoragePath = value; }
        }

        #endregion

        /// <summary>
        /// The panel for the fields of p_strIndexingFieldsXml, the grid columns of
        /// p_strGridViewHeadersXml and the saved searches of p_strSearchResultsArchivePath (null:
        /// the saved-results file in p_strAppDestinationPath).
        /// </summary>
        public SearchUserControl(string p_strIndexingFieldsXml, string p_strGridViewHeadersXml, string p_strAppDestinationPath,
            string p_strSearchResultsArchivePath, ClassResourceManager p_objLocalLibrary, string p_strLanguage)
        {
            try
            {
                MessageClass.m_FiltersXMLFileName = p_strIndexingFieldsXml;
                MessageClass.m_gridViewHeadersXMLFileName = p_strGridViewHeadersXml;
                MessageClass.str_AppDestinationPath = p_strAppDestinationPath;
                MessageClass.m_objLocalLibrary = p_objLocalLibrary;
                MessageClass.SELECTED_LANGUAGE = p_strLanguage;
                MessageClass.m_SavedResultsFileName = string.IsNullOrEmpty(p_strSearchResultsArchivePath)
                    ? Path.Combine(p_strAppDestinationPath ?? "", Path.GetFileName(MessageClass.m_SavedResultsFileName))
                    : p_strSearchResultsArchivePath;
                InitializeComponent();
                m_objBusinessLogic = new BusinessLogic(MessageClass.m_SavedResultsFileName);
                RegisterBusinessLogicEvents();
                SetFiltersUserControl(null);
                FillSavedResultNames();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        #region Logging

        public static void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
        {
            m_objLogFile.LogError(p_strClassName, p_strMethodName, p_objException);
        }

        public static void LogInfo(string p_strClassName, string p_strMethodName, string p_strInfo)
        {
            m_objLogFile.LogInformation(p_strClassName + "." + p_strMethodName + ": " + p_strInfo);
        }

        #endregion

        #region Layout

        private void InitializeComponent()
        {
            txtSearchWord = new ToolStripTextBox { Name = "txtSearchWord", AutoSize = false, Width = 200 };
            // Mono lays the box out at its text box's preferred width (0 while empty): that width is held at 200.
            txtSearchWord.TextBox.MinimumSize = txtSearchWord.TextBox.MaximumSize = new System.Drawing.Size(200, 0);
            txtSearchWord.KeyPress += new KeyPressEventHandler(txtSearchWord_KeyPress);
            btnSearch = new ToolStripButton { Name = "btnSearch", Image = MessageClass.m_searchImage };
            btnSearch.Click += new EventHandler(btnSearch_Click);
            btnStop = new ToolStripButton { Name = "btnStop", Enabled = false };
            btnStop.Click += new EventHandler(btnStop_Click);
            cmbResultName = new ToolStripComboBox { Name = "cmbResultName" };
            btnSaveResult = new ToolStripButton { Name = "btnSaveResult" };
            btnSaveResult.Click += new EventHandler(btnSaveResult_Click);
            btnOpenResult = new ToolStripButton { Name = "btnOpenResult" };
            btnOpenResult.Click += new EventHandler(btnOpenResult_Click);
            btnCloseResult = new ToolStripButton { Name = "btnCloseResult" };
            btnCloseResult.Click += new EventHandler(btnCloseResult_Click);
            btnAutoPreview = new ToolStripButton { Name = "btnAutoPreview", CheckOnClick = true };
            btnAutoPreview.CheckedChanged += new EventHandler(btnAutoPreview_CheckedChanged);
            lblFoundCount = new ToolStripLabel { Name = "lblFoundCount" };
            toolStripSearch = new ToolStrip { Name = "toolStripSearch", GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
            toolStripSearch.Items.AddRange(new ToolStripItem[] { txtSearchWord, btnSearch, btnStop, new ToolStripSeparator(),
                cmbResultName, btnSaveResult, btnOpenResult, btnCloseResult, new ToolStripSeparator(), btnAutoPreview, lblFoundCount });

            pnlFilters = new Panel { Name = "pnlFilters", Dock = DockStyle.Top, Height = 130 };
            tabResults = new TabControl { Name = "tabResults", Dock = DockStyle.Fill };
            txtPreview = new TextBox { Name = "txtPreview", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
            splitResults = new SplitContainer { Name = "splitResults", Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            splitResults.Panel1.Controls.Add(tabResults);
            splitResults.Panel2.Controls.Add(txtPreview);

            Name = CLASS_NAME;
            BackColor = MessageClass.m_formBackColor;
            Font = MessageClass.m_font;
            Controls.Add(splitResults);
            Controls.Add(pnlFilters);
            Controls.Add(toolStripSearch);
        }

        /// <summary>The query builder: a new one, or the one of a reopened search.</summary>
        private void SetFiltersUserControl(QueryBuilderClass p_objQueryBuilder)
        {
            if (m_objFiltersUserControl != null)
            {
                pnlFilters.Controls.Remove(m_objFiltersUserControl);
                m_objFiltersUserControl.Dispose();
            }
            m_objFiltersUserControl = new FiltersUserControl(p_objQueryBuilder);
            m_objFiltersUserControl.Dock = DockStyle.Fill;
            m_objFiltersUserControl.OnEnterKeyPressed += new FiltersUserControl.EnterKeyPressed(txtSearchWord_KeyPress);
            pnlFilters.Controls.Add(m_objFiltersUserControl);
        }

        /// <summary>The texts of the panel in p_strLanguage.</summary>
        public void initLocalizationStrings(string p_strLanguage, bool p_blnLanguageChanged)
        {
            try
            {
                MessageClass.SELECTED_LANGUAGE = p_strLanguage;
                btnSearch.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPBUTTON_SEARCH");
                btnStop.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STOPSEARCH");
                btnSaveResult.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_SAVESEARCHRESULT");
                btnOpenResult.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_OPENSAVERESULT");
                btnCloseResult.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_CLOSESEARCHRESULT");
                btnAutoPreview.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_AUTOPREVIEW");
                txtSearchWord.ToolTipText = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_LOOKFOR");
                m_objFiltersUserControl.initLocalizationStrings();
                foreach (KeyValuePair<DataTableWithPaging, ListViewForResults> objView in m_dictResultViews)
                {
                    objView.Value.OnLanguageChanged(p_strLanguage);
                    ((TabPage)objView.Value.Parent).Text = GetTabText(objView.Key.TableName);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "initLocalizationStrings", ex);
            }
        }

        private static string GetTabText(string p_strTableName)
        {
            string strText = ResourceFetcher.GetString("COMMON_TABPAGE_" + p_strTableName.ToUpper());
            return string.IsNullOrEmpty(strText) ? p_strTableName : strText;
        }

        #endregion

        #region Host API

        /// <summary>Ends the running search and empties the results (p_blnClearSaved: forget the saved-search names too).</summary>
        public void CloseSearch(bool p_blnClearSaved)
        {
            try
            {
                if (m_blnSearchRunning)
                {
                    m_objBusinessLogic.StopSearch();
                }
                m_objBusinessLogic.ResetAll();
                foreach (ListViewForResults objView in m_dictResultViews.Values)
                {
                    objView.Reset();
                }
                txtPreview.Text = string.Empty;
                lblFoundCount.Text = string.Empty;
                if (p_blnClearSaved)
                {
                    m_objBusinessLogic.clearSavedResults();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "CloseSearch", ex);
            }
        }

        /// <summary>The checked items of the shown result tab.</summary>
        public ArrayList GetSelectedItems()
        {
            ListViewForResults objView = GetShownView();
            return objView != null ? objView.GetSelectedItemObjects() : new ArrayList();
        }

        /// <summary>The item of the shown result tab the context menu was opened on.</summary>
        public ArrayList GetCurrentSelectedItem()
        {
            ListViewForResults objView = GetShownView();
            return objView != null ? objView.GetCurrentSelectedItemObject() : new ArrayList();
        }

        /// <summary>The file the saved searches are kept in.</summary>
        public string GetSavedSearchResultStoreName()
        {
            return MessageClass.m_SavedResultsFileName;
        }

        private ListViewForResults GetShownView()
        {
            if (tabResults.SelectedTab == null || tabResults.SelectedTab.Controls.Count == 0) return null;
            return tabResults.SelectedTab.Controls[0] as ListViewForResults;
        }

        #endregion

        #region Search, stop, save, open

        private void txtSearchWord_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                e.Handled = true;
                btnSearch_Click(sender, e);
            }
        }

        /// <summary>Builds the query from the keyword, the criteria rows and the host's checked folders, and searches on a pool thread.</summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_blnSearchRunning) return;
                QueryBuilderClass objQueryBuilder = m_objFiltersUserControl.StartQueryBuilding();
                objQueryBuilder.m_globalFilter = txtSearchWord.Text;
                List<string> lstFolderIDs = null;
                if (OnGetFolderID != null) OnGetFolderID(out lstFolderIDs);
                objQueryBuilder.AddFolderFiltersToFiltersList(lstFolderIDs);
                CloseSearch(false);
                SetSearchRunning(true);
                if (OnSearchStarted != null) OnSearchStarted();
                ThreadPool.QueueUserWorkItem(new WaitCallback(m_objBusinessLogic.StartSearch), objQueryBuilder);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "btnSearch_Click", ex);
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(delegate { m_objBusinessLogic.StopSearch(); });
        }

        private void btnSaveResult_Click(object sender, EventArgs e)
        {
            try
            {
                string strName = cmbResultName.Text.Trim();
                if (m_blnSearchRunning)
                {
                    MessageBox.Show(MessageClass.SEARCH_BUSY_MESSAGE, MessageClass.PRODUCT_NAME);
                }
                else if (strName.Length == 0)
                {
                    MessageBox.Show(MessageClass.ENTER_RESULT_NAME, MessageClass.PRODUCT_NAME);
                }
                else if (cmbResultName.Items.Contains(strName)
                    && MessageBox.Show(MessageClass.DUPLICATE_RESULT_NAME, MessageClass.PRODUCT_NAME, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                }
                else
                {
                    bool blnSaved = m_objBusinessLogic.SaveSearchResult(strName);
                    FillSavedResultNames();
                    MessageBox.Show(blnSaved ? MessageClass.SAVE_SUCCESSFULL : MessageClass.SAVE_FAIL, MessageClass.PRODUCT_NAME);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "btnSaveResult_Click", ex);
            }
        }

        private void btnOpenResult_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_blnSearchRunning)
                {
                    MessageBox.Show(MessageClass.SEARCH_BUSY_MESSAGE, MessageClass.PRODUCT_NAME);
                    return;
                }
                string strName = cmbResultName.Text.Trim();
                if (!cmbResultName.Items.Contains(strName)) return;
                CloseSearch(false);
                SetSearchRunning(true);
                m_objBusinessLogic.OpenSearchResult(strName);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "btnOpenResult_Click", ex);
            }
        }

        private void btnCloseResult_Click(object sender, EventArgs e)
        {
            CloseSearch(false);
        }

        private void btnAutoPreview_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewForResults objView in m_dictResultViews.Values)
            {
                if (objView is TreeListViewForResults)
                {
                    ((TreeListViewForResults)objView).Set_AutoPreview(btnAutoPreview.Checked);
                }
            }
        }

        private void FillSavedResultNames()
        {
            cmbResultName.Items.Clear();
            List<string> lstNames = m_objBusinessLogic.getSavedResultsNameList();
            if (lstNames != null)
            {
                cmbResultName.Items.AddRange(lstNames.ToArray());
            }
        }

        private void SetSearchRunning(bool p_blnRunning)
        {
            m_blnSearchRunning = p_blnRunning;
            btnSearch.Enabled = !p_blnRunning;
            btnStop.Enabled = p_blnRunning;
        }

        #endregion

        #region BusinessLogic events

        private void RegisterBusinessLogicEvents()
        {
            m_objBusinessLogic.OnSearchClick += new BusinessLogic.StartSearchButtonClick(m_objBusinessLogic_OnSearchClick);
            m_objBusinessLogic.OnGetResultObject += new BusinessLogic.GetResultObject(m_objBusinessLogic_OnGetResultObject);
            m_objBusinessLogic.OnDataTableCreated += new BusinessLogic.DataTableCreated(m_objBusinessLogic_OnDataTableCreated);
            m_objBusinessLogic.OnSearchCompleted += new BusinessLogic.searchCompleted(m_objBusinessLogic_OnSearchCompleted);
            m_objBusinessLogic.OnSearchStoped += new BusinessLogic.searchStoped(m_objBusinessLogic_OnSearchCompleted);
            m_objBusinessLogic.OnStopSearchEngine += new BusinessLogic.StopSearchEngine(m_objBusinessLogic_OnStopSearchEngine);
            m_objBusinessLogic.OnLoadFilters += new BusinessLogic.LoadFilters(m_objBusinessLogic_OnLoadFilters);
            m_objBusinessLogic.OnUpdateFoundResultItemCount += new BusinessLogic.UpdateFoundResultItemCount(m_objBusinessLogic_OnUpdateFoundResultItemCount);
            m_objBusinessLogic.OnShowDataTableProcessing += new BusinessLogic.ShowDataTableProcessing(m_objBusinessLogic_OnShowDataTableProcessing);
            m_objBusinessLogic.OnHideDataTableProcessing += new BusinessLogic.HideDataTableProcessing(m_objBusinessLogic_OnHideDataTableProcessing);
        }

        private void m_objBusinessLogic_OnSearchClick(Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_Filters, out ISearch.Result[] p_ResultArray)
        {
            p_ResultArray = null;
            if (OnSearchClick != null) OnSearchClick(p_Filters, out p_ResultArray);
        }

        private object m_objBusinessLogic_OnGetResultObject(object p_ID)
        {
            object objItem = null;
            if (OnResultRequest != null) OnResultRequest(p_ID, out objItem);
            return objItem;
        }

        private void m_objBusinessLogic_OnStopSearchEngine()
        {
            if (OnStopSearchEngine != null) OnStopSearchEngine();
        }

        private void m_objBusinessLogic_OnShowDataTableProcessing(string p_strTableName)
        {
            if (OnShowProcessing != null) OnShowProcessing();
        }

        private void m_objBusinessLogic_OnHideDataTableProcessing(string p_strTableName)
        {
            if (OnHideProcessing != null) OnHideProcessing();
        }

        private void m_objBusinessLogic_OnSearchCompleted()
        {
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke(new BusinessLogic.searchCompleted(m_objBusinessLogic_OnSearchCompleted));
                return;
            }
            SetSearchRunning(false);
            if (OnSearchCompleted != null) OnSearchCompleted();
        }

        private void m_objBusinessLogic_OnUpdateFoundResultItemCount(int p_intResultCount)
        {
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke(new BusinessLogic.UpdateFoundResultItemCount(m_objBusinessLogic_OnUpdateFoundResultItemCount), p_intResultCount);
                return;
            }
            lblFoundCount.Text = p_intResultCount > 0 ? ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_FOUNDITEMS") + " " + p_intResultCount
                                                      : ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_NORESULTFOUND");
        }

        /// <summary>A reopened search: its criteria rows, keyword and folders.</summary>
        private void m_objBusinessLogic_OnLoadFilters(string p_strName, QueryBuilderClass p_objQueryBuilder)
        {
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke(new BusinessLogic.LoadFilters(m_objBusinessLogic_OnLoadFilters), p_strName, p_objQueryBuilder);
                return;
            }
            SetFiltersUserControl(p_objQueryBuilder);
            txtSearchWord.Text = p_objQueryBuilder.m_globalFilter;
            List<string> lstFolderIDs = new List<string>();
            if (p_objQueryBuilder.m_FolderFilters != null)
            {
                foreach (ISearch.Filter objFilter in p_objQueryBuilder.m_FolderFilters)
                {
                    lstFolderIDs.Add(objFilter.Operand2);
                }
            }
            if (OnSelectFolders != null) OnSelectFolders(lstFolderIDs);
        }

        /// <summary>The result list of a new result table, in a tab of its own (contacts: a contact list, else a grid).</summary>
        private void m_objBusinessLogic_OnDataTableCreated(DataTableWithPaging p_dataTableWithPaging, Dictionary<string, string> p_visibleColumnsDictionary)
        {
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke(new BusinessLogic.DataTableCreated(m_objBusinessLogic_OnDataTableCreated), p_dataTableWithPaging, p_visibleColumnsDictionary);
                return;
            }
            try
            {
                if (m_dictResultViews.ContainsKey(p_dataTableWithPaging)) return;
                ListViewForResults objView;
                if (p_dataTableWithPaging is ProcessResultItem.ProcessContactResult)
                {
                    objView = new ListViewForContactResults(p_dataTableWithPaging);
                }
                else
                {
                    TreeListViewForResults objTreeView = new TreeListViewForResults(p_dataTableWithPaging);
                    objTreeView.OnGetTokensForAutoPreview += new TreeListViewForResults.GetTokensForAutoPreview(m_objBusinessLogic.GetTokensForAutoPreview);
                    objTreeView.SetBindingDataSource(p_visibleColumnsDictionary);
                    objTreeView.Set_AutoPreview(btnAutoPreview.Checked);
                    objView = objTreeView;
                }
                objView.m_GridViewContextMenu = GridViewContextMenu ?? (OngettingContextMenuObj != null ? OngettingContextMenuObj() : null);
                objView.OnResultRequest += new ListViewForResults.requestResultObjectEventHandler(View_OnResultRequest);
                objView.OnStartItemPreview += new ListViewForResults.StartItemPreview(View_OnStartItemPreview);
                objView.Dock = DockStyle.Fill;
                TabPage objTabPage = new TabPage(GetTabText(p_dataTableWithPaging.TableName));
                objTabPage.Name = ControlNames.tabPage + p_dataTableWithPaging.TableName;
                objTabPage.Controls.Add(objView);
                tabResults.TabPages.Add(objTabPage);
                m_dictResultViews.Add(p_dataTableWithPaging, objView);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_objBusinessLogic_OnDataTableCreated", ex);
            }
        }

        private void View_OnResultRequest(object p_ID, out object p_resultItem)
        {
            p_resultItem = m_objBusinessLogic_OnGetResultObject(p_ID);
        }

        /// <summary>The selected item, as text, in the preview box.</summary>
        private void View_OnStartItemPreview(object p_objItem)
        {
            if (InvokeRequired)
            {
                if (IsHandleCreated) BeginInvoke(new ListViewForResults.StartItemPreview(View_OnStartItemPreview), p_objItem);
                return;
            }
            Mail objMail = p_objItem as Mail;
            Attachment objAttachment = p_objItem as Attachment;
            ContactItem objContact = p_objItem as ContactItem;
            if (objMail != null)
            {
                txtPreview.Text = objMail.SenderName + " <" + objMail.SenderEmailAddress + ">\r\n" + objMail.Subject + "\r\n" + objMail.SentOn + "\r\n\r\n"
                    + (string.IsNullOrEmpty(objMail.Body) ? m_objBusinessLogic.GetHtmlBodyFromByteArr(objMail) ?? objMail.HTMLBody : objMail.Body);
            }
            else if (objAttachment != null)
            {
                txtPreview.Text = objAttachment.FileName + "\r\n" + objAttachment.FileSize;
            }
            else if (objContact != null)
            {
                txtPreview.Text = objContact.FullName + "\r\n" + objContact.Email1Address + "\r\n\r\n" + objContact.Body;
            }
        }

        #endregion
    }
}
