/*
 * Builds and reads a WinForms panel of search filter rows for mail and contact items. Filter
 * criteria come from an XML file that is decrypted at load time. They are grouped per item type
 * and feed both the "add criteria" drop-down menus and the rows: adding a row removes its
 * criterion from the menu, and the row's cross button puts it back. Each row is a small flow panel
 * named after its criterion, holding an item-type image whose Tag carries the item type, a label,
 * a text box or two date pickers, a conjunction box and a cross button; later code finds these
 * children by the ControlNames names. StartQueryBuilding walks the rows and refills the shared
 * QueryBuilderClass, while a builder passed to the constructor rebuilds rows from its stored
 * filters. Nearly every method catches and logs its own exceptions through
 * SearchUserControl.LogError, so a failure usually leaves part of the UI missing instead of
 * propagating.
 */
namespace SelriVel.Tools.SearchUI
{
    #region Namespace Declaration

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.IO;
    using PrinoVex.ISearch;

    #endregion
    public partial class FiltersUserControl : UserControl
    {
        #region Constants
        /// <summary>
        /// Class name passed to LogError so that logged errors show which class raised them.
        /// </summary>
        private const string CLASS_NAME = "FiltersUserControl";

        /// <summary>
        /// Names of the three attributes each criterion element in the filters XML carries;
        /// CreateFilterCriteriaDictionary reads the same three names written as literals.
        /// </summary>
        internal class FilterCriteria_XMLTag
        {
            internal const string NAME = "Name";
            internal const string DISPLAY_NAME = "Display_name";
            internal const string FIELD_TYPE = "Type";
        }
        #endregion
        #region Private Variables
        /// <summary>
        /// Query builder owned by this panel, either created in init or taken from the caller's
        /// saved builder. Every StartQueryBuilding call resets it and refills it from the rows.
        /// </summary>
        private QueryBuilderClass m_objQueryBuilder;
        /// <summary>
        /// Criteria per item type, keyed by criterion Name. The same dictionary is assigned to the
        /// query builder, so the panel and the builder see the same FilterCriteria objects.
        /// </summary>
        private Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>> m_FilterCriteriaMainDictionary;
        /// <summary>
        /// Conjunction choices in index order. A row's conjunction is sent as its selected index,
        /// so 0 is NONE, 1 is OR and 2 is AND, and the resource keys for the displayed texts are
        /// built from these entries. Because the field is public and static, every instance shares
        /// this one list.
        /// </summary>
        public static List<string> m_ConjunctionList = new List<string>() { "NONE", "OR", "AND" };
        /// <summary>
        /// Base size for row controls: the label, text box and date picker widths are all derived
        /// from its 80-pixel width, and they use its 21-pixel height.
        /// </summary>
        public static Size m_defaultSize = new Size(80, 21);
        private Size m_ConjunctionBoxSize = new Size(60, 21);
        /// <summary>
        /// Size of the cross button and also of the item-type image; its width is subtracted from
        /// the label width so both fit in one base width.
        /// </summary>
        private Size m_crossButtonSize = new Size(21, 21);
        /// <summary>
        /// Cap on rows created by default. It is compared with the rows already in the filters
        /// panel, so it limits the total across all item types, not each type separately.
        /// </summary>
        public static int m_int_defaultFilters = 4;

        #endregion

        #region Delegates & Events
        /// <summary>
        /// The event is raised for every key press in any row's text box, whatever the key pressed.
        /// </summary>
        public delegate void EnterKeyPressed(object sender, KeyPressEventArgs e);
        public event EnterKeyPressed OnEnterKeyPressed;

        /// <summary>
        /// Raised when the attachments check box or the add-criteria button is clicked.
        /// </summary>
        public delegate void PanelSelected(object sender, EventArgs e);
        public event PanelSelected OnSearchPanel_Select;

        /// <summary>
        /// Lets StartQueryBuilding post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate QueryBuilderClass delegate_GetFiltersFromUI();

        /// <summary>
        /// Raised after each new row has joined the filters panel, with the row's child controls,
        /// so a subscriber can attach its own handlers to them.
        /// </summary>
        public delegate void RegisterControlEvents(Control.ControlCollection p_objControls);																													   
        public event RegisterControlEvents OnRegisterControlEvents;
        #endregion Delegates & Events


        #region Enums
        /// <summary>
        /// Names given to row child controls. Rows are searched with Controls.ContainsKey and the
        /// Controls indexer using these members' ToString, so renaming a member breaks every
        /// lookup. CrossBtn is used as a prefix, followed by the criterion name.
        /// </summary>
        private enum ControlNames
        {
            SearchWord,
            Conjunction,
            StartDate,
            EndDate,
            CrossBtn,
            ItemTypeImage
        }
        #endregion

        #region Constructor

        /// <summary>
        /// A null builder gives a fresh panel with default rows; a non-null builder restores the
        /// rows it stored. InitializeComponent must run first, because both paths fill the
        /// designer-created menus and panels.
        /// </summary>
        internal FiltersUserControl(QueryBuilderClass p_objQueryBuilder)
        {
            string strFunctionName = CLASS_NAME;
            try
            {
                InitializeComponent();

                if (p_objQueryBuilder == null)
                {
                    init();
                }
                else
                {
                    initSavedUI(p_objQueryBuilder);
                }
            }
            catch (Exception objException)
            {
                // Exceptions are logged and swallowed, so the control is still returned if setup
                // failed partway.
                SearchUserControl.LogError(CLASS_NAME, strFunctionName, objException);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fresh setup: reads mail criteria from XML elements named Index and contact criteria from
        /// elements named ContactField, shares the dictionary with a new builder, fills the menus
        /// and then adds the default rows. Menus must be filled before rows, because adding a row
        /// removes its criterion's menu item.
        /// </summary>
        private void init()
        {
            string strFunctionName = "init";
            try
            {
                m_objQueryBuilder = new QueryBuilderClass();
                m_FilterCriteriaMainDictionary = new Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>>();

                m_FilterCriteriaMainDictionary.Add(MessagingItemType.MAIL, CreateFilterCriteriaDictionary("Index", MessagingItemType.MAIL));
                m_FilterCriteriaMainDictionary.Add(MessagingItemType.CONTACTITEM, CreateFilterCriteriaDictionary("ContactField", MessagingItemType.CONTACTITEM));
                // The builder keeps this dictionary, so a later restore through initSavedUI can
                // reuse it without reading the XML again.
                m_objQueryBuilder.m_FilterCriteriaMainDictionary = m_FilterCriteriaMainDictionary;

                AddAllMenuItemInToolStrip();

                // Runs last, so the default rows take their criteria off menus that are already
                // complete.
                AddDefaultFilterControls(m_FilterCriteriaMainDictionary);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, strFunctionName, objException);
            }
        }

        /// <summary>
        /// Restore path: reuses the builder and its criteria dictionary, rebuilds the full menus,
        /// then recreates the rows from the builder's m_filtersFromUI. Each restored row removes
        /// its own criterion from the menu again.
        /// </summary>
        private void initSavedUI(QueryBuilderClass p_objQueryBuilder)
        {
            string strFunctionName = "init";
            try
            {
                m_objQueryBuilder = p_objQueryBuilder;
                m_FilterCriteriaMainDictionary = m_objQueryBuilder.m_FilterCriteriaMainDictionary;

                AddAllMenuItemInToolStrip();

                // Must follow AddAllMenuItemInToolStrip; the other way round, the menu rebuild
                // would put back items for criteria that already have rows.
                LoadFilterControls(m_objQueryBuilder.m_filtersFromUI);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, strFunctionName, objException);
            }
        }

        /// <summary>
        /// Applies localized texts to the add button, its menus and every existing row. Row
        /// children are matched by control type and name, not by position, so the method works
        /// whatever rows are present.
        /// </summary>
        internal void initLocalizationStrings()
        {
            string strFunctionName = "initLocalizationStrings";
            try
            {
                //Initialise default values
                BtnAddCriteria.Text = ResourceFetcher.GetString("COMMON_ACTION_ADDCRITERIA");

                //Initialize ToolStrip localized strings
                set_ToolStripMenuItemText(BtnAddCriteria.DropDownItems);

                //Initialize conjunction text values
                List<string> l_conjunctionList = new List<string>();
                string l_str_key = null;
                try
                {
                    // Builds the localized conjunction texts in m_ConjunctionList order, so list
                    // positions still match the indexes StartQueryBuilding sends. An entry whose
                    // lookup throws is skipped, which shortens the list.
                    foreach (string l_line in m_ConjunctionList)
                    {
                        string p_str_key = string.Empty;

                        try
                        {
                            // For example, the entry OR gives the key
                            // SEARCHUSERCONTROL_CONJUNCTION_OR.
                            p_str_key = "SEARCHUSERCONTROL_CONJUNCTION_" + l_line.ToUpper();
                            l_str_key = ResourceFetcher.GetStringValue(p_str_key);
                            l_conjunctionList.Add(l_str_key);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            l_str_key = null;
                        }
                    }
                }
                catch (Exception)
                {
                }

                //Initialize filters text values
                Panel l_pan = null;
                // Each child of the filters panel is a row panel. Its children are handled one by
                // one, and an exception on one child only skips that child.
                foreach (Control l_controlSearch in flowLayoutPanelFilters.Controls)
                {
                    try
                    {
                        if (l_controlSearch is Panel)
                        {
                            l_pan = l_controlSearch as Panel;
                            foreach (Control l_controlPan in l_pan.Controls)
                            {
                                try
                                {
                                    if (l_controlPan is PictureBox)
                                    {
                                        PictureBox l_pic = l_controlPan as PictureBox;
                                        // The item-type image stores its MessagingItemType in Tag,
                                        // as set by addFilterCriteriaImage.
                                        MessagingItemType l_controlItemType = (MessagingItemType)l_pic.Tag;
                                        switch (l_controlItemType)
                                        {
                                            case MessagingItemType.MAIL:
                                                toolTip.SetToolTip(l_pic, ResourceFetcher.GetString("SEARCHUSERCONTROL_CRITERIA_MAIL"));
                                                break;

                                            case MessagingItemType.CONTACTITEM:
                                                toolTip.SetToolTip(l_pic, ResourceFetcher.GetString("SEARCHUSERCONTROL_CRITERIA_CONTACT"));
                                                break;

                                            default:
                                                //do nothing
                                                break;
                                        }
                                    }

                                    if (l_controlPan is Label)
                                    {
                                        // Labels are named after their criterion, so the key is
                                        // rebuilt from the label's name. An empty lookup result
                                        // leaves the current text. Unlike addFilterNameLable, this
                                        // path does not shorten the text.
                                        l_str_key = "SEARCHUSERCONTROL_CRITERIA_" + l_controlPan.Name.ToUpper();
                                        l_str_key = ResourceFetcher.GetStringValue(l_str_key);
                                        if (l_str_key != "")
                                        {
                                            l_controlPan.Text = l_str_key;
                                            // Labels and cross buttons take their tooltips from
                                            // the shared MessageClass tooltip, which is skipped
                                            // when null; new rows use this control's own toolTip
                                            // instead.
                                            if (MessageClass.m_objToolTip != null)
                                            {
                                                MessageClass.m_objToolTip.SetToolTip(l_controlPan, l_str_key);
                                            }
                                        }
                                        else
                                        {
                                            l_controlPan.Text = l_controlPan.Text;
                                        }
                                    }
                                    else if (l_controlPan is ComboBox)
                                    {
                                        //conjunction drop down
                                        ComboBox l_conjunctionDropDownControl = (ComboBox)l_controlPan;
                                        if (l_controlPan.Name != null)
                                        {
                                            // Replacing the DataSource resets the selection, so
                                            // the old index is saved and restored. Every
                                            // conjunction box receives the same list instance, and
                                            // each still keeps its own selection because
                                            // CreateComboBox gave it its own BindingContext.
                                            int l_index = l_conjunctionDropDownControl.SelectedIndex;
                                            l_conjunctionDropDownControl.DataSource = l_conjunctionList;
                                            l_conjunctionDropDownControl.SelectedIndex = l_index;
                                        }
                                    }
                                    else if (l_controlPan is Button)
                                    {
                                        //cross button
                                        if (l_controlPan.Name.StartsWith(ControlNames.CrossBtn.ToString()))
                                        {
                                            if (MessageClass.m_objToolTip != null)
                                            {
                                                MessageClass.m_objToolTip.SetToolTip(l_controlPan, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER"));
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, strFunctionName, objException);
            }
        }

        /// <summary>
        /// Sets each menu item's text from the key SEARCHUSERCONTROL_CRITERIA_ plus its upper-cased
        /// name, then recurses into its sub-items, so both the item-type menus and the criteria
        /// beneath them are covered. The foreach casts every item to ToolStripMenuItem; an item of
        /// another type throws, and the outer catch ends the whole pass.
        /// </summary>
        private void set_ToolStripMenuItemText(ToolStripItemCollection p_toolStripItems)
        {
            string strFunctionName = "set_ToolStripMenuItemText";
            try
            {
                if (p_toolStripItems == null)
                {
                    return;
                }
                foreach (ToolStripMenuItem l_mnuElement in p_toolStripItems)
                {
                    try
                    {
                        // A failed lookup is logged, and the loop still goes on to this item's
                        // sub-items.
                        l_mnuElement.Text = ResourceFetcher.GetStringValue("SEARCHUSERCONTROL_CRITERIA_" + l_mnuElement.Name.ToUpper());
                    }
                    catch (Exception objInnerException)
                    {
                        SearchUserControl.LogError(CLASS_NAME, strFunctionName, objInnerException);
                    }

                    if (l_mnuElement.DropDownItems != null && 0 < l_mnuElement.DropDownItems.Count)
                    {
                        set_ToolStripMenuItemText(l_mnuElement.DropDownItems);
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, strFunctionName, objException);
            }
        }

        /// <summary>
        /// Reads the criteria for one item type from the decrypted filters XML: each element with
        /// the given tag name becomes a FilterCriteria keyed by its Name attribute. Returns null
        /// when the file is missing, decryption yields nothing, the tag name is empty or the tag is
        /// absent, because those cases either skip the build or throw an exception that is logged
        /// here.
        /// </summary>
        private Dictionary<string, FilterCriteria> CreateFilterCriteriaDictionary(string p_TagName, MessagingItemType p_ItemType)
        {
            string strFunctionName = "CreateFilterCriteriaDictionary";
            Dictionary<string, FilterCriteria> l_crit_dic = null;
            XmlDocument l_objXmlDoc = null;
            XmlNodeList l_nodelist = null;
            TORTEZA.MailExaminerCommon.FileProtection l_objDecript = null;
            string m_str_DecriptedData = null;
            string l_str_filtersXMLFileName = null;
            try
            {
                // The path comes from MessageClass. A missing file is raised as an exception so
                // that the path reaches the log.
                l_str_filtersXMLFileName = MessageClass.m_FiltersXMLFileName;
                if (!File.Exists(l_str_filtersXMLFileName))
                {
                    throw new Exception("Indexing fields xml file could not be found at locaiton '" + l_str_filtersXMLFileName + "'");
                }
                l_objDecript = new TORTEZA.MailExaminerCommon.FileProtection();
                // DecryptXMLFile turns the file content into XML text, which is then parsed from
                // memory.
                m_str_DecriptedData = l_objDecript.DecryptXMLFile(l_str_filtersXMLFileName);
                if (!string.IsNullOrEmpty(m_str_DecriptedData) && !string.IsNullOrEmpty(p_TagName))
                {
                    l_objXmlDoc = new XmlDocument();
                    // With no resolver, the document does not fetch external DTDs or entities
                    // while loading.
                    l_objXmlDoc.XmlResolver = null;
                    l_objXmlDoc.LoadXml(m_str_DecriptedData);
                    // GetElementsByTagName matches elements with this name at any depth in the
                    // document.
                    l_nodelist = l_objXmlDoc.GetElementsByTagName(p_TagName);
                    if (l_nodelist == null || l_nodelist.Count == 0)
                    {
                        throw new Exception("Unable to find tag '" + p_TagName + "' in xml file.");
                    }
                    l_crit_dic = new Dictionary<string, FilterCriteria>();
                    FilterCriteria l_criteria = null;
                    foreach (XmlNode l_line in l_nodelist)
                    {
                        l_criteria = null;
                        try
                        {
                            // An element missing any of the three attributes is skipped without
                            // being logged.
                            if (l_line != null
                                && l_line.Attributes["Name"] != null && l_line.Attributes["Name"].Value != null
                                && l_line.Attributes["Display_name"] != null && l_line.Attributes["Display_name"].Value != null
                                && l_line.Attributes["Type"] != null && l_line.Attributes["Type"].Value != null)
                            {
                                l_criteria = new FilterCriteria();
                                l_criteria.Name = l_line.Attributes["Name"].Value;
                                l_criteria.Display_name = l_line.Attributes["Display_name"].Value;
                                l_criteria.FieldType = l_line.Attributes["Type"].Value;
                                // Every criterion starts with isAddedInToolStrip false and takes
                                // the item type given by the caller; the type is not read from the
                                // XML.
                                l_criteria.isAddedInToolStrip = false;
                                l_criteria.ItemType = p_ItemType;

                                // When two elements share a Name, the first one is kept and the
                                // later one is only logged.
                                if (!l_crit_dic.ContainsKey(l_criteria.Name))
                                {
                                    l_crit_dic.Add(l_criteria.Name, l_criteria);
                                }
                                else
                                {
                                    SearchUserControl.LogError(CLASS_NAME, strFunctionName, new Exception("Duplicate Filter Criteria encounterd, criteria name: " + l_criteria.Name));
                                }
                            }
                        }
                        catch (Exception objInnerException)
                        {
                            // A bad element is logged, and the remaining elements still load.
                            SearchUserControl.LogError(CLASS_NAME, strFunctionName + ", iterating FilterCriteria from XML", objInnerException);
                        }
                        finally
                        {
                            l_criteria = null;
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, strFunctionName, objException);
            }
            finally
            {
                l_objXmlDoc = null;
                l_nodelist = null;
                l_objDecript = null;
                m_str_DecriptedData = null;
                l_str_filtersXMLFileName = null;
            }
            // This is null if anything failed before the dictionary was created. Once the
            // dictionary exists, it is returned with whatever elements loaded successfully.
            return l_crit_dic;
        }

        /// <summary>
        /// This function will give values for which filters needs to be applied
        /// </summary>
        internal QueryBuilderClass StartQueryBuilding()
        {
            // Called off the UI thread, the method posts itself to the UI thread and returns null
            // at once. The posted run refills the builder, but its return value goes to no caller.
            try
            {
                if (tableLayoutPanel1.InvokeRequired)
                {
                    BeginInvoke(new delegate_GetFiltersFromUI(StartQueryBuilding));
                    return null;
                }
                // Reset clears the filters from the previous call, so the result reflects only the
                // rows shown now.
                m_objQueryBuilder.Reset();
                foreach (Control l_controlInPanel in flowLayoutPanelFilters.Controls)
                {
                    try
                    {
                        //get id of current control
                        MessagingItemType l_MessagingItemType = MessagingItemType.MAIL;

                        // A row without an item-type image counts as MAIL.
                        if (l_controlInPanel.Controls.ContainsKey(ControlNames.ItemTypeImage.ToString()))
                        {
                            l_MessagingItemType = (MessagingItemType)l_controlInPanel.Controls[ControlNames.ItemTypeImage.ToString()].Tag;
                        }

                        // The row's Name is the criterion name, and the builder uses it with the
                        // item type to decide whether the row is a date filter.
                        if (m_objQueryBuilder.isDateFilter(l_controlInPanel.Name, l_MessagingItemType))
                        {
                            string l_str_StartDateValue = null;
                            string l_str_EndDateValue = null;
                            string l_strConjunction = null;
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.StartDate.ToString()))
                            {
                                // Dates go to the builder as Convert.ToString of the picker
                                // values, which uses the current culture's default format.
                                // addFilterControlsToPanel converts them back with
                                // Convert.ToDateTime when it restores a row.
                                l_str_StartDateValue = Convert.ToString((l_controlInPanel.Controls[ControlNames.StartDate.ToString()] as DateTimePicker).Value);
                            }
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.EndDate.ToString()))
                            {
                                l_str_EndDateValue = Convert.ToString((l_controlInPanel.Controls[ControlNames.EndDate.ToString()] as DateTimePicker).Value);
                            }
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.Conjunction.ToString()))
                            {
                                try
                                {
                                    // The conjunction is sent as the selected index in text form:
                                    // with AND selected this is "2". A failure while reading it
                                    // falls back to "0", which is NONE.
                                    l_strConjunction = Convert.ToString((l_controlInPanel.Controls[ControlNames.Conjunction.ToString()] as ComboBox).SelectedIndex);
                                }
                                catch (Exception l_objInnerException)
                                {
                                    SearchUserControl.LogError(CLASS_NAME, "StartQueryBuildingERROR while fetching conjunction", l_objInnerException);
                                    l_strConjunction = "0";
                                }
                            }
                            // Date rows are added with no emptiness check, unlike text rows.
                            m_objQueryBuilder.AddDateFilterToFiltersList(l_controlInPanel.Name, l_str_StartDateValue, l_str_EndDateValue, l_strConjunction, l_MessagingItemType);
                        }
                        else
                        {
                            string l_strSearchWord = null;
                            string l_strConjunction2 = null;
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.SearchWord.ToString()))
                            {
                                l_strSearchWord = (l_controlInPanel.Controls[ControlNames.SearchWord.ToString()] as TextBox).Text;
                                // Whitespace is trimmed before the emptiness check below, so a row
                                // holding only spaces adds no filter.
                                l_strSearchWord = l_strSearchWord.Trim();
                            }
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.Conjunction.ToString()))
                            {
                                // Unlike the date branch, a failure here has no fallback; the
                                // outer per-row catch skips the whole row.
                                l_strConjunction2 = Convert.ToString((l_controlInPanel.Controls[ControlNames.Conjunction.ToString()] as ComboBox).SelectedIndex);
                            }
                            if(string.IsNullOrEmpty(l_strSearchWord) == false)
                            m_objQueryBuilder.AddTextFilterToFiltersList(l_controlInPanel.Name, l_strSearchWord, l_strConjunction2, l_MessagingItemType, FilterType.None);
                        }
                    }
                    catch (Exception objInnerException)
                    {
                        // A failing row is logged, and the remaining rows are still processed.
                        SearchUserControl.LogError(CLASS_NAME, "StartQueryBuilding", objInnerException);
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartQueryBuilding", objException);
            }
            return m_objQueryBuilder;
        }
        
        /// <summary>
        /// This function will clear text and date in filters
        /// </summary>
        internal void ClearFlowLayoutPanelFilters()
        {
            try
            {
                // Resets each row to the values it gets on creation: date rows to one month before
                // today through now, text rows to empty text, and every conjunction box to index
                // 0, which is NONE. Clearing the text also raises TextChanged, which disables that
                // row's conjunction box.
                foreach (Control l_controlInPanel in flowLayoutPanelFilters.Controls)
                {
                    // A row without an item-type image is treated as MAIL, the same as in
                    // StartQueryBuilding.
                    MessagingItemType l_MessagingItemType = MessagingItemType.MAIL;
                    try
                    {
                        if (l_controlInPanel.Controls.ContainsKey(ControlNames.ItemTypeImage.ToString()))
                        {
                            l_MessagingItemType = (MessagingItemType)l_controlInPanel.Controls[ControlNames.ItemTypeImage.ToString()].Tag;
                        }

                        if (m_objQueryBuilder.isDateFilter(l_controlInPanel.Name, l_MessagingItemType))
                        {
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.StartDate.ToString()))
                            {
                                (l_controlInPanel.Controls[ControlNames.StartDate.ToString()] as DateTimePicker).Value = DateTime.Today.AddMonths(-1); // Keep this default value
                            }
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.EndDate.ToString()))
                            {
                                (l_controlInPanel.Controls[ControlNames.EndDate.ToString()] as DateTimePicker).Value = DateTime.Now;
                            }
                        }
                        else
                        {
                            if (l_controlInPanel.Controls.ContainsKey(ControlNames.SearchWord.ToString()))
                            {
                                l_controlInPanel.Controls[ControlNames.SearchWord.ToString()].Text = string.Empty;
                            }
                        }
                        (l_controlInPanel.Controls[ControlNames.Conjunction.ToString()] as ComboBox).SelectedIndex = 0;
                    }
                    catch (Exception objInnerException)
                    {
                        // A row without a conjunction box makes the cast yield null, and setting
                        // SelectedIndex then throws. That is logged here, after the row's other
                        // values have already been reset.
                        SearchUserControl.LogError(CLASS_NAME, "ClearFlowLayoutPanelFilters", objInnerException);
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "ClearFlowLayoutPanelFilters", objException);
            }
        }

        /// <summary>
        /// Rebuilds the criteria menus from scratch. The MAIL and CONTACT items lose all their
        /// sub-items, then every criterion of every item type gets one, including criteria that
        /// already have a row.
        /// </summary>
        private void AddAllMenuItemInToolStrip()
        {
            try
            {
                // The menu strip background follows the form colour kept in MessageClass.
                toolStripAddCriteria.BackColor = MessageClass.m_formBackColor;
                foreach (ToolStripItem tItem in BtnAddCriteria.DropDownItems)
                {
                    if (tItem is ToolStripMenuItem)
                    {
                        (tItem as ToolStripMenuItem).DropDownItems.Clear();
                    }
                }

                foreach (Dictionary<string, FilterCriteria> l_ItemType_Criteria_Dictionary in m_FilterCriteriaMainDictionary.Values)
                {
                    foreach (FilterCriteria l_filterCriteria in l_ItemType_Criteria_Dictionary.Values)
                    {
                        ToolStripMenuItem l_temp_tsddItem = null;
                        try
                        {
                            // Chooses the MAIL or CONTACT menu by item type. For any other type
                            // the result is null, so adding to it throws, and only that criterion
                            // is logged and skipped.
                            l_temp_tsddItem = Get_SubCriteriaToolStripBtn(l_filterCriteria);
                            AddMenuItemInToolStrip(l_temp_tsddItem, l_filterCriteria.Name, l_filterCriteria.Display_name);
                        }
                        catch (Exception objInnerException)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "AddAllMenuItemInToolStrip", objInnerException);
                        }
                        finally
                        {
                            l_temp_tsddItem = null;
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddAllMenuItemInToolStrip", objException);
            }
        }

        /// <summary>
        /// Maps an item type to its menu by position: MAIL is drop-down item 0 and CONTACT is item
        /// 1, matching the designer's AddRange order. Reordering those items sends criteria to the
        /// wrong menu.
        /// </summary>
        private ToolStripMenuItem Get_SubCriteriaToolStripBtn(FilterCriteria p_criteria)
        {
            ToolStripMenuItem l_tsddItem = null;
            try
            {
                switch (p_criteria.ItemType)
                {
                    case MessagingItemType.MAIL:
                        l_tsddItem = BtnAddCriteria.DropDownItems[0] as ToolStripMenuItem;
                        break;

                    case MessagingItemType.CONTACTITEM:
                        l_tsddItem = BtnAddCriteria.DropDownItems[1] as ToolStripMenuItem;
                        break;

                    default:
                        // For other types the caller gets null, then fails on it and logs the
                        // error.
                        l_tsddItem = null;
                        break;
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "Get_SubCriteriaToolStripBtn", objException);
            }
            finally
            {
                p_criteria = null;
            }
            return l_tsddItem;
        }

        /// <summary>
        /// Adds default rows for each item type, in the outer dictionary's enumeration order. The
        /// inner overload shares the m_int_defaultFilters cap, so types handled earlier can use it
        /// up.
        /// </summary>
        private void AddDefaultFilterControls(Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>> p_FilterCriteriaArrayList)
        {
            foreach (Dictionary<string, FilterCriteria> l_unSelectedFilterDictionary in p_FilterCriteriaArrayList.Values)
            {
                try
                {
                    AddDefaultFilterControls(l_unSelectedFilterDictionary);
                }
                catch (Exception objInnerException)
                {
                    SearchUserControl.LogError(CLASS_NAME, "AddDefaultFilterControls", objInnerException);
                }
            }
        }

        private void AddDefaultFilterControls(Dictionary<string, FilterCriteria> p_unSelectedFilterDictionary)
        {
            // Enumerates a copy of the criteria, so changes to the original dictionary while rows
            // are being added cannot break the loop.
            Dictionary<string, FilterCriteria> l_unSelectedFilterDictionary = new Dictionary<string, FilterCriteria>(p_unSelectedFilterDictionary);
            // Example: with the panel empty, a cap of 4 and six mail criteria, rows are added for
            // the first four and the counter ends at 6. The contact call then starts at 4 existing
            // rows and adds none.
            int counter = flowLayoutPanelFilters.Controls.Count;
            foreach (FilterCriteria p_FilterCriteria in l_unSelectedFilterDictionary.Values)
            {
                try
                {
                    if (counter < m_int_defaultFilters)
                    {
                        addFilterControlsToPanel(p_FilterCriteria, null);
                    }//end if
                    // The counter grows even when adding a row fails, because
                    // addFilterControlsToPanel logs its own errors and returns normally.
                    counter++;
                }
                catch (Exception objInnerException)
                {
                    SearchUserControl.LogError(CLASS_NAME, "AddDefaultFilterControls", objInnerException);
                }
            }
        }

        /// <summary>
        /// Restores rows from a builder's saved filters, one item type at a time. Null input does
        /// nothing, and an item type that fails is logged without stopping the others.
        /// </summary>
        internal void LoadFilterControls(Dictionary<MessagingItemType, Dictionary<FilterType, System.Collections.ArrayList>> p_filtersToLoad)
        {
            try
            {
                if (p_filtersToLoad == null 
                    || p_filtersToLoad.Values == null)
                {
                    return;
                }
                foreach (KeyValuePair<MessagingItemType, System.Collections.Generic.Dictionary<FilterType, System.Collections.ArrayList>> l_keyValuePair in p_filtersToLoad)
                {
                    try
                    {
                        LoadFilterControls(l_keyValuePair.Key, l_keyValuePair.Value);
                    }
                    catch (Exception objInnerException)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "LoadFilterControls, foreach: p_filtersToLoad.Values ", objInnerException);
                    }
                }//end foreach
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "LoadFilterControls", objException);
            }
        }

        /// <summary>
        /// Only the FilterType.None list becomes rows; entries under any other filter type in the
        /// dictionary produce no row.
        /// </summary>
        private void LoadFilterControls(MessagingItemType p_itemType, System.Collections.Generic.Dictionary<FilterType, System.Collections.ArrayList> p_filterDictionaryToLoad)
        {
            try
            {
                if (p_filterDictionaryToLoad != null 
                    && p_filterDictionaryToLoad.ContainsKey(FilterType.None) 
                    && p_filterDictionaryToLoad[FilterType.None] != null)
                {
                    foreach (Object o in p_filterDictionaryToLoad[FilterType.None])
                    {
                        try
                        {
                            if (o != null && o is ISearch.Filter)
                            {
                                ISearch.Filter l_iSearchFilter_toPopulate = o as ISearch.Filter;
                                FilterCriteria l_FilterCriteria = null;
                                try
                                {
                                    // A saved filter's Operand1 holds the criterion name. A name
                                    // missing from the current criteria for that item type is
                                    // skipped silently.
                                    if (m_FilterCriteriaMainDictionary.ContainsKey(p_itemType) && m_FilterCriteriaMainDictionary[p_itemType].ContainsKey(l_iSearchFilter_toPopulate.Operand1))
                                    {
                                        l_FilterCriteria = m_FilterCriteriaMainDictionary[p_itemType][l_iSearchFilter_toPopulate.Operand1];
                                    }
                                    if (l_FilterCriteria != null)
                                    {
                                        // The saved filter is passed along, so the row shows its
                                        // stored text or dates and its conjunction.
                                        addFilterControlsToPanel(l_FilterCriteria, l_iSearchFilter_toPopulate);
                                    }
                                }
                                finally
                                {
                                    l_iSearchFilter_toPopulate = null;
                                    l_FilterCriteria = null;
                                }
                            }//end if o != null
                        }
                        catch (Exception objInnerException)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "LoadFilterControls,  foreach: p_filterDictionaryToLoad[FilterType.None] ", objInnerException);
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "LoadFilterControls", objException);
            }
        }

        /// <summary>
        /// Adds a visible menu item; the four-argument overload builds it.
        /// </summary>
        private void AddMenuItemInToolStrip(ToolStripMenuItem p_dropDownButton, string p_Name, string p_Display_name)
        {
            try
            {
                AddMenuItemInToolStrip(p_dropDownButton, p_Name, p_Display_name, false);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddMenuItemInToolStrip", objException);
            }
        }

        /// <summary>
        /// Creates a menu item whose Name is the criterion name. BtnAddCriteria_DropDownItemClicked
        /// reads that name back, and RemoveCriteriaFromToolStrip removes the item by it as a key.
        /// </summary>
        private void AddMenuItemInToolStrip(ToolStripMenuItem p_dropDownButton, string p_Name, string p_Display_name, bool p_isHidden)
        {
            string l_key = "";
            string l_temp_key = "";
            ToolStripItem l_tsmItem = null;
            try
            {
                l_tsmItem = new ToolStripMenuItem();
                l_tsmItem.Name = p_Name;

                // For example, a criterion named abc gives the key SEARCHUSERCONTROL_CRITERIA_ABC.
                l_key = "SEARCHUSERCONTROL_CRITERIA_" + p_Name.ToUpper();
                l_temp_key = ResourceFetcher.GetStringValue(l_key);
                // An empty lookup result leaves the new item's text as it was, which is empty.
                if (l_temp_key != "")
                {
                    l_tsmItem.Text = l_temp_key;
                }
                else
                {
                    l_tsmItem.Text = l_tsmItem.Text;
                }
                // A hidden item stays in the menu collection and is only not shown.
                l_tsmItem.Visible = !p_isHidden;

                p_dropDownButton.DropDownItems.Add(l_tsmItem);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddMenuItemInToolStrip", objException);
            }
        }

        /// <summary>
        /// Called from the menu click: finds the first item-type dictionary holding this name and
        /// adds a blank row for it. A name found in no dictionary adds nothing.
        /// </summary>
        private void addFilterControlsToPanel(string p_name)
        {
            try
            {
                foreach (Dictionary<string, FilterCriteria> l_ItemType_Criteria_Dictionary in m_FilterCriteriaMainDictionary.Values)
                {
                    FilterCriteria l_FilterCriteria = null;
                    // The break means a name present under both item types gets only one row, from
                    // whichever dictionary is enumerated first.
                    if (l_ItemType_Criteria_Dictionary.TryGetValue(p_name, out l_FilterCriteria))
                    {
                        addFilterControlsToPanel(l_FilterCriteria, null);
                        break;
                    }
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addFilterControlsToPanel", objException);
            }
        }

        /// <summary>
        /// Builds one filter row, blank when p_iSearchFilter is null or filled from a saved filter,
        /// adds it to the filters panel, and removes its criterion from the menu. The order in
        /// which children are added sets the row's layout from left to right: image, label, value
        /// controls, conjunction, cross button.
        /// </summary>
        private void addFilterControlsToPanel(FilterCriteria p_criteria, ISearch.Filter p_iSearchFilter)
        {
            try
            {
                Panel l_dynamicPanel = new System.Windows.Forms.FlowLayoutPanel();
                // The row's Name is the criterion name. StartQueryBuilding sends it as the filter
                // name, and crossBtn_Click uses it to find the criterion again.
                l_dynamicPanel.Name = p_criteria.Name;
                l_dynamicPanel.AutoSize = true;
                l_dynamicPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // Hooked before any child is added, so that the text box added below receives its
                // key and text handlers.
                l_dynamicPanel.ControlAdded += new ControlEventHandler(flowLayoutPanel_ControlAdded);

                // isEnabled is false on both branches, so the conjunction box starts disabled in
                // every new row.
                bool isEnabled = false;
                addFilterCriteriaImage(p_criteria.Name, p_criteria.ItemType, ref l_dynamicPanel);
                addFilterNameLable(p_criteria.Name, ref l_dynamicPanel);
                if (m_objQueryBuilder.isDateFilter(p_criteria))
                {
                    if (p_iSearchFilter != null)
                    {
                        // For a date filter, Operand2 holds the start date and Operand3 holds the
                        // end date, as the query builder received them (Convert.ToString of the
                        // pickers' values); they go back in the pickers' custom format.
                        addDateFilterControls(ref l_dynamicPanel, Convert.ToDateTime(p_iSearchFilter.Operand2).ToString(MessageClass.DateTimeFormat), Convert.ToDateTime(p_iSearchFilter.Operand3).ToString(MessageClass.DateTimeFormat));
                    }
                    else
                    {
                        // A new date row uses the parameterless overload, so the pickers show the
                        // one-month range it sets.
                        addDateFilterControls(ref l_dynamicPanel);
                    }
                    isEnabled = false;
                }
                else
                {
                    if (p_iSearchFilter != null)
                    {
                        // For a text filter, Operand2 holds the saved search word.
                        addStringFilterControls(ref l_dynamicPanel, p_iSearchFilter.Operand2);
                    }
                    else
                    {
                        addStringFilterControls(ref l_dynamicPanel, string.Empty);
                    }
                    isEnabled = false;
                }

                // Conjunction texts are built fresh for each row, in m_ConjunctionList order. A
                // lookup that throws is logged, and that entry is left out.
                List<string> l_conjunctionList = new List<string>();
                try
                {
                    foreach (string l_line in m_ConjunctionList)
                    {
                        string p_str_key = "SEARCHUSERCONTROL_CONJUNCTION_" + l_line.ToUpper();
                        try
                        {
                            p_str_key = ResourceFetcher.GetStringValue(p_str_key);
                            l_conjunctionList.Add(p_str_key);
                        }
                        catch (Exception objInnerException)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "addFilterControlsToPanel\nError while fetching conjunction source.", objInnerException);
                        }
                        finally
                        {
                            p_str_key = null;
                        }
                    }
                }
                catch (Exception objInnerException)
                {
                    SearchUserControl.LogError(CLASS_NAME, "addFilterControlsToPanel\nError while Creating conjunction source.", objInnerException);
                }
                // CreateComboBox gives a 60 by 21 drop-down list named Conjunction, the name later
                // lookups use.
                ComboBox l_enumMenuElement = CreateComboBox(ControlNames.Conjunction.ToString(), l_conjunctionList, m_ConjunctionBoxSize);
                toolTip.SetToolTip(l_enumMenuElement, ResourceFetcher.GetStringValue("SEARCHUSERCONTROL_TOOLTIP_CONJUNCTION"));
                l_dynamicPanel.Controls.Add(l_enumMenuElement);
                // The text box's TextChanged handler enables this box later. Text put into the box
                // before the box joined the row raised no event through that handler, so a
                // restored text row also starts with its conjunction disabled until its text
                // changes.
                l_enumMenuElement.Enabled = isEnabled;
                if (p_iSearchFilter != null)
                {
                    // A saved conjunction whose text upper-cases to AND selects index 2. A text
                    // not found in the list gives -1, which leaves no entry selected.
                    l_enumMenuElement.SelectedIndex = m_ConjunctionList.IndexOf(p_iSearchFilter.Conjuntion.ToString().ToUpper());
                }
                // Date rows then select the last entry, replacing any saved conjunction; that
                // entry is AND when all three texts loaded.
                if (m_objQueryBuilder.isDateFilter(p_criteria))
                {
                    l_enumMenuElement.SelectedIndex = l_enumMenuElement.Items.Count - 1;
                }

                addCrossButton(p_criteria.Name, ref l_dynamicPanel);

                flowLayoutPanelFilters.Controls.Add(l_dynamicPanel);
                // Raised only after the row is in the panel, so subscribers see controls that
                // already have their final parents.
                if (OnRegisterControlEvents != null)
                {
                    OnRegisterControlEvents.Invoke(l_dynamicPanel.Controls);
                }
                // The criterion now has a row, so it is taken off the menu, which stops the menu
                // from creating a second row for it.
                RemoveCriteriaFromToolStrip(p_criteria);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addFilterControlsToPanel", objException);
            }
        }

        /// <summary>
        /// Removes the criterion's menu item by its Name key, so the menu no longer offers a
        /// criterion that already has a row.
        /// </summary>
        private void RemoveCriteriaFromToolStrip(FilterCriteria p_criteria)
        {
            try
            {
                ToolStripMenuItem l_temp_tsddItem = Get_SubCriteriaToolStripBtn(p_criteria);
                l_temp_tsddItem.DropDownItems.RemoveByKey(p_criteria.Name);
                p_criteria.isAddedInToolStrip = false;
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveCriteriaFromToolStrip", objException);
            }
            finally
            {
                p_criteria = null;
            }
        }

        /// <summary>
        /// Puts a criterion back on its item-type menu after its row is removed. The new item is
        /// appended at the end, so menu order can drift from the XML order, and its text is the
        /// lookup result with no fallback for an empty string.
        /// </summary>
        private void AddCriteriaToToolStrip(FilterCriteria newCriteria)
        {
            string l_key = null;
            try
            {
                newCriteria.isAddedInToolStrip = true;

                ToolStripItem l_tsmItem = new ToolStripMenuItem();
                l_tsmItem.Name = newCriteria.Name;
                l_key = "SEARCHUSERCONTROL_CRITERIA_" + newCriteria.Name.ToUpper();
                l_tsmItem.Text = ResourceFetcher.GetStringValue(l_key);

                ToolStripMenuItem l_temp_tsddItem = Get_SubCriteriaToolStripBtn(newCriteria);
                l_temp_tsddItem.DropDownItems.Add(l_tsmItem);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddCriteriaToToolStrip", objException);
            }
            finally
            {
                newCriteria = null;
                l_key = null;
            }
        }

        /// <summary>
        /// Adds the delete button. Its Name is CrossBtn followed by the criterion name, which
        /// initLocalizationStrings matches by prefix.
        /// </summary>
        private void addCrossButton(string p_name, ref Panel p_dynamicPanel)
        {
            try
            {
                Button l_crossButton = new Button();
                l_crossButton.Image = MessageClass.m_CrossButtonImage;
                l_crossButton.FlatStyle = FlatStyle.Flat;
                l_crossButton.FlatAppearance.BorderSize = 0;
                l_crossButton.Anchor = AnchorStyles.Right;
                l_crossButton.Size = m_crossButtonSize;
                l_crossButton.Name = ControlNames.CrossBtn.ToString() + p_name;
                l_crossButton.Click += new EventHandler(crossBtn_Click);
                toolTip.SetToolTip(l_crossButton, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER"));
                p_dynamicPanel.Controls.Add(l_crossButton);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addCrossButton", objException);
            }
        }

        /// <summary>
        /// Adds the item-type icon. Its fixed Name and the Tag holding the item type are how
        /// StartQueryBuilding, ClearFlowLayoutPanelFilters, crossBtn_Click and
        /// initLocalizationStrings learn a row's type. Other item types get no image but still get
        /// the Tag.
        /// </summary>
        private void addFilterCriteriaImage(string p_name, MessagingItemType p_itemType, ref Panel p_dynamicPanel)
        {
            try
            {
                PictureBox l_picLabel = new PictureBox();
                switch (p_itemType)
                {
                    case MessagingItemType.MAIL:
                        l_picLabel.Image = MessageClass.m_mailIconImage;
                        toolTip.SetToolTip(l_picLabel, ResourceFetcher.GetString("SEARCHUSERCONTROL_CRITERIA_MAIL"));
                        break;

                    case MessagingItemType.CONTACTITEM:
                        l_picLabel.Image = MessageClass.m_ContactIcon;
                        toolTip.SetToolTip(l_picLabel, ResourceFetcher.GetString("SEARCHUSERCONTROL_CRITERIA_CONTACT"));
                        break;
                }
                l_picLabel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                l_picLabel.Size = m_crossButtonSize;
                l_picLabel.Name = ControlNames.ItemTypeImage.ToString();
                l_picLabel.Tag = p_itemType;

                p_dynamicPanel.Controls.Add(l_picLabel);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addFilterCriteriaImage", objException);
            }
            finally
            {
                p_name = null;
            }
        }

        /// <summary>
        /// Deletes the clicked button's row. The sender's Parent is the row panel, whose Name and
        /// image Tag locate the criterion to return to the menu; the row is then disposed, which
        /// also takes it out of the filters panel.
        /// </summary>
        private void crossBtn_Click(object sender, EventArgs e)
        {
            FilterCriteria l_selectedCriteria = null;
            try
            {
                Control l_parent = sender as Control;

                MessagingItemType l_itemType = MessagingItemType.MAIL;
                if (l_parent.Parent.Controls.ContainsKey(ControlNames.ItemTypeImage.ToString()))
                {
                    l_itemType = (MessagingItemType)l_parent.Parent.Controls[ControlNames.ItemTypeImage.ToString()].Tag;
                }

                // If the item type has no dictionary, the indexer throws, the error is logged and
                // the row stays. An unknown row name only skips putting the menu item back; the
                // row is still removed.
                if (m_FilterCriteriaMainDictionary[l_itemType].TryGetValue(l_parent.Parent.Name, out l_selectedCriteria))
                {
                    AddCriteriaToToolStrip(l_selectedCriteria);
                }
                l_parent.Parent.Dispose();
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "crossBtn_Click", objException);
            }
            finally
            {
                l_selectedCriteria = null;
            }
        }

        /// <summary>
        /// Builds a drop-down list bound to p_source. An empty size leaves the default size and
        /// puts the name into Text instead.
        /// </summary>
        private ComboBox CreateComboBox(string p_name, List<string> p_source, Size p_size)
        {
            ComboBox l_comboBox = null;
            try
            {
                l_comboBox = new ComboBox();
                if (!p_size.IsEmpty)
                {
                    l_comboBox.Size = p_size;
                }
                else
                {
                    l_comboBox.Text = p_name;
                }
                l_comboBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
                l_comboBox.FlatStyle = FlatStyle.Popup;
                // DropDownList lets the user pick only listed entries, so the selected index is
                // either a list position or none.
                l_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                // A separate binding context lets the items fill from DataSource before the row
                // has a parent form. It also gives each box its own selection even when boxes
                // share one source list.
                l_comboBox.BindingContext = new BindingContext();
                l_comboBox.DataSource = p_source;
                l_comboBox.Anchor = AnchorStyles.Right;
                l_comboBox.Name = p_name;
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "CreateComboBox", objException);
            }
            return l_comboBox;
        }

        /// <summary>
        /// A text row holds one search box, named SearchWord so that StartQueryBuilding and
        /// ClearFlowLayoutPanelFilters can find it.
        /// </summary>
        private void addStringFilterControls(ref Panel p_dynamicPanel, string p_value)
        {
            try
            {
                addTextBox(ControlNames.SearchWord.ToString(), p_value, ref p_dynamicPanel);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addStringFilterControls", objException);
            }
        }

        /// <summary>
        /// Adds the criterion label, named after the criterion so initLocalizationStrings can
        /// rebuild its key. Long texts are cut to fit and end in an ellipsis, while the full text
        /// goes into the tooltip.
        /// </summary>
        private void addFilterNameLable(string p_name, ref Panel p_dynamicPanel)
        {
            string l_key = "";
            string l_temp_key = "";
            Label l_lblColumn = null;
            try
            {
                l_lblColumn = new Label();
                l_lblColumn.Name = p_name;
                l_lblColumn.TextAlign = ContentAlignment.TopLeft;

                l_key = "SEARCHUSERCONTROL_CRITERIA_" + p_name.ToUpper();
                l_temp_key = ResourceFetcher.GetStringValue(l_key);

                // 80 minus 21 gives a label 59 pixels wide and 21 high, leaving room beside the
                // 21-pixel image within one base width.
                l_lblColumn.Size = new Size(m_defaultSize.Width - m_crossButtonSize.Width, m_defaultSize.Height);
                // Estimates how many characters fit by dividing the client width by the font size
                // and rounding up. For example, 59 and a font size of 8.25 give 7.15, rounded up
                // to 8, so a 12-character text becomes its first 5 characters plus "...", 8
                // characters in all.
                int iPixelsCanBeAccomodated = (int)Math.Ceiling((double)(l_lblColumn.ClientRectangle.Width / (l_lblColumn.Font.Size)));
                // A limit below 3 makes the Substring length negative, so it throws; the error is
                // logged and the label is not added.
                if (l_temp_key.Length > iPixelsCanBeAccomodated)
                {
                    l_lblColumn.Text = l_temp_key.Substring(0, iPixelsCanBeAccomodated - 3) + "...";
                }
                else
                {
                    l_lblColumn.Text = l_temp_key;
                }
                l_lblColumn.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
                l_lblColumn.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                l_lblColumn.ForeColor = MessageClass.m_FilterLabelColor;
                toolTip.SetToolTip(l_lblColumn, l_temp_key);
                l_lblColumn.BorderStyle = BorderStyle.None;
                p_dynamicPanel.Controls.Add(l_lblColumn);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addFilterNameLable", objException);
            }
            finally
            {
                l_key = "";
                l_temp_key = "";
            }
        }

        private void addTextBox(string p_name, string p_value, ref Panel p_dynamicPanel)
        {
            TextBox l_txtSearch = new TextBox();
            try
            {
                // Two and a half base widths plus the box's own horizontal margins: with 3-pixel
                // margins, 80*2 + 40 + 3 + 3 gives 206 pixels.
                int width = m_defaultSize.Width * 2 + m_defaultSize.Width / 2 + l_txtSearch.Margin.Left + l_txtSearch.Margin.Right;
                l_txtSearch.Size = new Size(width, m_defaultSize.Height);
                l_txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // A null or empty value leaves the box blank.
                if (!String.IsNullOrEmpty(p_value))
                {
                    l_txtSearch.Text = p_value;
                }
                toolTip.SetToolTip(l_txtSearch, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_SEARCHWORD"));
                l_txtSearch.Name = p_name;
                p_dynamicPanel.Controls.Add(l_txtSearch);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addTextBox", objException);
            }
            finally
            {
                p_name = null;
                p_value = null;
            }
        }

        /// <summary>
        /// Blank date row: the start picker is one month before today at midnight and the end
        /// picker is the current time, both shown in MessageClass.DateTimeFormat.
        /// </summary>
        private void addDateFilterControls(ref Panel p_dynamicPanel)
        {
            try
            {
                DateTimePicker l_dtmpStartDate = new DateTimePicker();
                // 80 + 80/3 with integer division is 106; minus 3-pixel left and right margins,
                // each picker is 100 pixels wide.
                int width = m_defaultSize.Width + m_defaultSize.Width / 3 - (l_dtmpStartDate.Margin.Left + l_dtmpStartDate.Margin.Right);
                l_dtmpStartDate.Size = new Size(width, m_defaultSize.Height);
                l_dtmpStartDate.CustomFormat = MessageClass.DateTimeFormat;
                l_dtmpStartDate.Format = DateTimePickerFormat.Custom;
                l_dtmpStartDate.Name = ControlNames.StartDate.ToString();
                l_dtmpStartDate.Value = DateTime.Today.AddMonths(-1);
                toolTip.SetToolTip(l_dtmpStartDate, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_STARTDATE"));
                p_dynamicPanel.Controls.Add(l_dtmpStartDate);

                DateTimePicker l_dtmpEndTimeSent = new DateTimePicker();
                l_dtmpEndTimeSent.Size = new Size(width, m_defaultSize.Height);
                l_dtmpEndTimeSent.Format = DateTimePickerFormat.Custom;
                l_dtmpEndTimeSent.CustomFormat = MessageClass.DateTimeFormat;
                l_dtmpEndTimeSent.Name = ControlNames.EndDate.ToString();
                l_dtmpEndTimeSent.Value = DateTime.Now;
                toolTip.SetToolTip(l_dtmpEndTimeSent, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_ENDDATE"));
                p_dynamicPanel.Controls.Add(l_dtmpEndTimeSent);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addDateFilterControls", objException);
            }
        }

        /// <summary>
        /// Restored date row: the given strings become the pickers' Text, so they must be in a form
        /// the picker can read. addFilterControlsToPanel passes them formatted with
        /// MessageClass.DateTimeFormat.
        /// </summary>
        private void addDateFilterControls(ref Panel p_dynamicPanel, string p_startDate, string p_endDate)
        {
            try
            {
                DateTimePicker l_dtmpStartDate = new DateTimePicker();
                
                int width = m_defaultSize.Width + m_defaultSize.Width / 3 - (l_dtmpStartDate.Margin.Left + l_dtmpStartDate.Margin.Right);
                l_dtmpStartDate.Size = new Size(width, m_defaultSize.Height);
                l_dtmpStartDate.CustomFormat = MessageClass.DateTimeFormat;
                l_dtmpStartDate.Format = DateTimePickerFormat.Custom;
                l_dtmpStartDate.Name = ControlNames.StartDate.ToString();
                l_dtmpStartDate.Text = p_startDate;
                toolTip.SetToolTip(l_dtmpStartDate, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_STARTDATE"));
                p_dynamicPanel.Controls.Add(l_dtmpStartDate);

                DateTimePicker l_dtmpEndTimeSent = new DateTimePicker();
                l_dtmpEndTimeSent.Size = new Size(width, m_defaultSize.Height);
                l_dtmpEndTimeSent.Format = DateTimePickerFormat.Custom;
                l_dtmpEndTimeSent.CustomFormat = MessageClass.DateTimeFormat;
                l_dtmpEndTimeSent.Name = ControlNames.EndDate.ToString();
                l_dtmpEndTimeSent.Text = p_endDate;
                toolTip.SetToolTip(l_dtmpEndTimeSent, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_ENDDATE"));
                p_dynamicPanel.Controls.Add(l_dtmpEndTimeSent);
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "addDateFilterControls", objException);
            }
        }

        /// <summary>
        /// A row's text box gets the Enter-key and text-changed handlers when it is added to the row.
        /// </summary>
        private void flowLayoutPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            try
            {
                if (e.Control is TextBox)
                {
                    e.Control.KeyPress += new KeyPressEventHandler(txtSearchString_KeyPress);
                    e.Control.TextChanged += new EventHandler(txtSearchString_TextChanged);
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "flowLayoutPanel_ControlAdded", objException);
            }
        }

        /// <summary>
        /// Forwards every key press from any row's search box, with the original sender and
        /// arguments.
        /// </summary>
        private void txtSearchString_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (OnEnterKeyPressed != null)
                {
                    OnEnterKeyPressed.Invoke(sender, e);
                }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "txtSearchString_KeyPress", objException);
            }
        }

        /// <summary>
        /// Keeps a row's conjunction box in step with its search text. Any non-blank text enables
        /// the box; blank text disables it and resets it to index 0, which is NONE.
        /// </summary>
        private void txtSearchString_TextChanged(object sender, EventArgs e)
        {
            
            try
            {
                TextBox l_textBox = sender as TextBox;
                try
                {
                    // The text box's Parent is the row panel, and the box is looked up there by
                    // name. A missing box gives null and is skipped.
                    Control l_conjunctionBox = l_textBox.Parent.Controls[ControlNames.Conjunction.ToString()];
                    if (l_conjunctionBox != null)
                    {
                        if (!string.IsNullOrEmpty(l_textBox.Text.Trim()))
                        {
                            l_conjunctionBox.Enabled = true;
                        }
                        else
                        {
                            l_conjunctionBox.Enabled = false;
                            if (l_conjunctionBox is ComboBox)
                            {
                                (l_conjunctionBox as ComboBox).SelectedIndex = 0;
                            }
                        }
                    }
                    l_conjunctionBox = null;
                }
                catch
                {
                }
                l_textBox = null;
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "txtSearchString_TextChanged", objException);
            }
        }

        /// <summary>
        /// The designer hooks this handler to BtnAddCriteria and to the MAIL and CONTACT menus, so
        /// the clicked item may be a criterion or one of those two menus. The item's name goes to
        /// addFilterControlsToPanel, which adds a row only when some criterion has that name.
        /// </summary>
        private void BtnAddCriteria_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                string name = e.ClickedItem.Name;
                string text = e.ClickedItem.Text;
                if (!String.IsNullOrEmpty(name))
                {
                    addFilterControlsToPanel(name);
                }
            }

            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "BtnAddCriteria_DropDownItemClicked", objException);
            }
        }
        #endregion

        /// <summary>
        /// Checking the box disables the whole filters panel and every row in it; unchecking it
        /// enables them again.
        /// </summary>
        private void chkBoxOnlyAttachments_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                bool l_isChecked = (sender as CheckBox).Checked;
                flowLayoutPanelFilters.Enabled = !l_isChecked; // Invert is required
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "chkBoxOnlyAttachments_CheckStateChanged", objException);
            }
        }

        /// <summary>
        /// Forwards clicks from the check box and the add-criteria button as OnSearchPanel_Select,
        /// passing the original sender.
        /// </summary>
        private void ControlClicked(object sender, EventArgs e)
        {
            try
            {
                    if (OnSearchPanel_Select != null)
                    {
                        OnSearchPanel_Select.Invoke(sender, e);
                    }
            }
            catch (Exception objException)
            {
                SearchUserControl.LogError(CLASS_NAME, "SearchPanel_Select", objException);
            }

        }
    }//class
}//namespace
