/*
 * Shows contact search results in a ContactListView docked into the base control's list panel. The
 * constructor casts the paging table to ProcessContactResult and subscribes to its table-creation
 * and row-addition events, so the processor writes into the grid's own ContactDataTable and each
 * new contact reaches the grid through AddContact. When the grid needs a contact's full object,
 * the request goes out through the base class's result-request event and the item is then
 * previewed. Reset and language changes clear or update the grid in addition to the base handling,
 * and the selection queries read the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;


using GalneVan.Widgets.SysMessagingPreviewList.Contacts;




namespace SelriVel.Tools.SearchUI
{
	public class ListViewForContactResults : ListViewForResults
	{
		private const string CLASS_NAME = "ListViewForContactResults";

		
		private System.ComponentModel.IContainer 
            components = null;

		/// <summary>
		/// Grid hosted inside panelListView; its ContactDataTable is the table the contact
		/// processor fills.
		/// </summary>
		private GalneVan.Widgets.SysMessagingPreviewList.Contacts.ContactListView 
			m_contactListView;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
		/// <summary>
		/// The contact results pane: a ContactListView filled by the contact processor's rows.
		/// </summary>
		public ListViewForContactResults(DataTableWithPaging p_dataTableWithPaging)
			: base(p_dataTableWithPaging)
		{
			// The base constructor has already built panelListView and the header strip. If the
			// argument is not a ProcessContactResult, the cast throws, the error is logged, and
			// the grid is shown but never fed rows.
			try
			{
				InitializeComponent();
				this.m_contactListView = new GalneVan.Widgets.SysMessagingPreviewList.Contacts.ContactListView();
				this.m_contactListView.Dock = DockStyle.Fill;
				// The grid calls back here to turn a row key into a contact object.
				this.m_contactListView.OnFetchingContact += new ContactListView.FetchContactObject(m_contactListView_OnFetchingContact);
				panelListView.Controls.Add(this.m_contactListView);
				((ProcessResultItem.ProcessContactResult)p_dataTableWithPaging).OnCreateDataTable += new ProcessResultItem.ProcessContactResult.EventCreateDataTable(ListViewForContactResults_OnCreateDataTable);
				p_dataTableWithPaging.OnAddDataTableRow += new DataTableWithPaging.EventAddDataTableRow(ListViewForContactResults_OnAddDataTableRow);
			}
			catch (Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, p_excp);
			}
		}

		internal override void Reset()
		{
			try
			{
				// Grid rows are cleared before the base class blanks the count label and disables
				// the duplicates button.
				this.m_contactListView.Remove_All_Rows_FromDT();
				base.Reset();
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"Reset",p_excp);
			}
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void OnLanguageChanged(string p_language)
        {
            try
            {
                // Without a handle, InvokeRequired reports false on every thread, so the update is
                // skipped rather than run on the wrong thread.
                if (!this.IsHandleCreated)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.Invoke(new delegate_LanguageChanged(OnLanguageChanged), new object[] { p_language });
                    return;
                }
                try
                {
                    // The base class updates the header label and button text; the grid then
                    // updates its own text.
                    base.OnLanguageChanged(p_language);
                        if ((object)this.m_contactListView != null)
                        {
                            this.m_contactListView.ChangeLanguage(p_language);
                        }
                   
                }
                catch (Exception p_excp)
                {
                    SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", p_excp);
                }
                finally
                {
                    p_language = null;
                }
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Resolves p_obj through whatever subscribes to OnResultRequest and previews the result.
		/// Returns null when there is no subscriber or the lookup throws, and the null is previewed
		/// as well.
		/// </summary>
		private object m_contactListView_OnFetchingContact(object p_obj)
		{
			object l_contactItem = null;
			try
			{
				this.m_OnResultRequest( p_obj, out l_contactItem);

				this.m_OnStartItemPreview(l_contactItem);
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"m_contactListView_OnFetchingContact",p_excp);
			}
			return l_contactItem;			
		}

		/// <summary>
		/// Adds one contact row and refreshes the grid. It always returns false.
		/// </summary>
		private bool ListViewForContactResults_OnAddDataTableRow(object p_objToAdd,Dictionary<string, object> p_extraColumns, int p_index)
		{
            try
            {
                if ((object)this.m_contactListView != null)
                {
                    this.m_contactListView.AddContact((TORTEZA.SysMessagingItems.ContactItem)p_objToAdd);
                    // A count of exactly 1 means this is the first contact, so it is previewed
                    // automatically. The preview is queued on the thread pool so that adding rows
                    // is not held up by it.
                    if (this.m_contactListView.ContactDataTable.Rows.Count == 1)
                    {                       
                        ThreadPool.QueueUserWorkItem(new WaitCallback(this.m_OnStartItemPreview), p_objToAdd);
                    }
                    this.m_contactListView.UpdateGrid();
                }
            }
            catch (Exception p_excp)
            {
                SearchUserControl.LogError(CLASS_NAME, "ListViewForContactResults_OnCreateDataTable", p_excp);
            }
            return false;
		}


		/// <summary>
		/// Hands the processor the grid's own ContactDataTable, so rows the processor writes land
		/// directly in the grid. It also attaches the owner's context menu at this point. Returns
		/// null if the grid is missing or an error is logged.
		/// </summary>
		private DataTable ListViewForContactResults_OnCreateDataTable(object p_objWithPartialValues)
		{
			try
			{
                ((Control)this.m_contactListView).ContextMenuStrip = this.m_GridViewContextMenu ;

				if( (object)this.m_contactListView != null)
				{
					return this.m_contactListView.ContactDataTable;
				}
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"ListViewForContactResults_OnCreateDataTable",p_excp);
			}
			return null;
		}
		
		internal override ArrayList GetSelectedItemObjects()
		{
			ArrayList l_alContactToExport = new ArrayList();
			try
			{
				// The argument true is passed through as is. A null result is replaced by an empty
				// list, and a failure leaves the empty list built above, so callers never receive
				// null.
				l_alContactToExport = this.m_contactListView.GetSelectedContactArrayList(true);
				if( l_alContactToExport == null )
				{
					l_alContactToExport =new ArrayList();
				}
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"addTreeListRow",p_excp);
			}
			return l_alContactToExport;
		}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override ArrayList GetCurrentSelectedItemObject()
        {
            ArrayList l_alSelectedContact = new ArrayList();
            try
            {
                l_alSelectedContact = new ArrayList();
                // The list holds at most one entry, the ContactID of the focused row. It is empty
                // when no row is selected.
                DataRow l_selectedRow = this.m_contactListView.Get_Current_Selected_Row();
                if (l_selectedRow != null)
                {
                    l_alSelectedContact.Add(l_selectedRow["ContactID"]);
                }
            }
            catch (Exception p_excp)
            {
                SearchUserControl.LogError(CLASS_NAME, "getCurrentSelectedItemObject", p_excp);
            }
            return l_alSelectedContact;
        }
	}
}
