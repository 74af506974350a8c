/*
 * Base user control for a search-results pane. A two-row table layout puts a header strip
 * (found-count labels and, for mail results only, a remove-duplicates button) above panelListView,
 * where subclasses dock their grid. The constructor keeps the DataTableWithPaging and subscribes
 * to its found-count and update-complete events; those handlers marshal onto the UI thread through
 * Invoke before touching controls. The button's Name doubles as a state flag: a click renames it,
 * and while renamed it stays disabled until Reset restores the name. Subclasses raise the preview,
 * processing, context-menu and result-request events through the protected m_On helpers, which
 * skip events with no subscribers and log exceptions.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;


using GalneVan.Widgets;
using GalneVan.Widgets.SysMessagingPreviewList.Contacts;


namespace SelriVel.Tools.SearchUI
{
	public class ListViewForResults : System.Windows.Forms.UserControl
	{
		private const string CLASS_NAME = "ListViewForResults";

		
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Internal so that subclasses can add their grid control into it.
        /// </summary>
        internal System.Windows.Forms.Panel panelListView;
		System.Windows.Forms.Panel pnlControls;
        private System.Windows.Forms.TableLayoutPanel tblLayoutPnlMain;

		/// <summary>
		/// Stays null when the parameterless constructor is used or a null table is passed in. In
		/// that case no header controls are created and no events are subscribed.
		/// </summary>
		protected DataTableWithPaging m_DataTableWithPaging = null;

		private System.Windows.Forms.Label m_lblFoundCount;

        private System.Windows.Forms.Label m_lblFoundCountHeader;

		/// <summary>
		/// Created only for MAIL results and null otherwise, which is why every member checks it
		/// before use.
		/// </summary>
		internal System.Windows.Forms.Button m_btnRemoveDuplicates;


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
            this.pnlControls = new System.Windows.Forms.Panel();
            this.tblLayoutPnlMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelListView = new System.Windows.Forms.Panel();
            this.tblLayoutPnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlControls
            // 
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlControls.Location = new System.Drawing.Point(0, 0);
            this.pnlControls.Margin = new System.Windows.Forms.Padding(0);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new System.Drawing.Size(305, 25);
            this.pnlControls.TabIndex = 0;
            // 
            // tblLayoutPnlMain
            // 
            this.tblLayoutPnlMain.ColumnCount = 1;
            this.tblLayoutPnlMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayoutPnlMain.Controls.Add(this.pnlControls, 0, 0);
            this.tblLayoutPnlMain.Controls.Add(this.panelListView, 0, 1);
            this.tblLayoutPnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLayoutPnlMain.Location = new System.Drawing.Point(0, 0);
            this.tblLayoutPnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.tblLayoutPnlMain.Name = "tblLayoutPnlMain";
            this.tblLayoutPnlMain.RowCount = 2;
            this.tblLayoutPnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblLayoutPnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayoutPnlMain.Size = new System.Drawing.Size(305, 253);
            this.tblLayoutPnlMain.TabIndex = 1;
            // 
            // panelListView
            // 
            this.panelListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelListView.Location = new System.Drawing.Point(0, 25);
            this.panelListView.Margin = new System.Windows.Forms.Padding(0);
            this.panelListView.Name = "panelListView";
            this.panelListView.Size = new System.Drawing.Size(305, 228);
            this.panelListView.TabIndex = 1;
            // 
            // ListViewForResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLayoutPnlMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = CLASS_NAME;
            this.Size = new System.Drawing.Size(305, 253);
            this.tblLayoutPnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set by the owner; the contact subclass assigns it to its grid when the processor asks
		/// for the data table.
		/// </summary>
		internal ContextMenuStrip m_GridViewContextMenu { get; set; }

		//-------------Events------------

		internal delegate void StartItemPreview(object f_item);

		/// <summary>
		/// Raised through m_OnStartItemPreview, in some cases from a thread-pool thread, so
		/// subscribers cannot assume they are on the UI thread.
		/// </summary>
		internal event StartItemPreview OnStartItemPreview;

		internal delegate void ShowProcessing (string p_tableName);

		internal event ShowProcessing OnShowProcessing;

		internal delegate void HideProcessing(string p_tableName);

		internal event HideProcessing OnHideProcessing;

        /// <summary>
        /// If several handlers subscribe, each one overwrites the out value, so the last handler
        /// invoked decides p_resultItem.
        /// </summary>
        public delegate void requestResultObjectEventHandler(object p_ID, out object p_resultItem);

        public event requestResultObjectEventHandler OnResultRequest;

        public delegate ContextMenuStrip requestContextMenuObjEventHandler();

        public event requestContextMenuObjEventHandler OnContextMenuRequest;



		

		//-------------Events Ends--------

        public ListViewForResults()
		{
	
		}

        public ListViewForResults(DataTableWithPaging p_dataTableWithPaging)
		{
			try
			{
                // This call is required by the Windows.Forms Designer.
				this.InitializeComponent();
				// With a null table, the designer layout exists but the labels and button stay
				// null.
				if( p_dataTableWithPaging == null )
				{
					return;
				}
				
				this.m_DataTableWithPaging = p_dataTableWithPaging;

				this.m_DataTableWithPaging.OnUpdateFoundCountString += 
					new DataTableWithPaging.UpdateFoundCountString( DataTableWithPaging_OnUpdateFoundCount );

                this.m_DataTableWithPaging.OnDataTableUpdateComplete +=
                    new DataTableWithPaging.DataTableUpdateComplete(m_DataTableWithPaging_OnDataTableUpdateComplete);
				string l_strTableName = this.m_DataTableWithPaging.TableName;
                
				this.pnlControls.RightToLeft = RightToLeft.Yes;
				this.pnlControls.Dock = DockStyle.Top;
				this.pnlControls.Name = ControlNames.panel + l_strTableName;
				#region "Add Remove Duplicates Code"
                // The button starts disabled and is enabled only when the table reports that its
                // update is complete.
                if (p_dataTableWithPaging.ResultItemType == MessagingItemType.MAIL)
                {
                    this.m_btnRemoveDuplicates = new System.Windows.Forms.Button();
                    // The name is compared in the click and enable logic, so it must match
                    // ControlNames.btnRemoveDuplicates exactly.
                    this.m_btnRemoveDuplicates.Name = System.Convert.ToString(ControlNames.btnRemoveDuplicates);
                    setText_btnRemoveDuplicates();
                    this.m_btnRemoveDuplicates.AutoSize = true;
                    this.m_btnRemoveDuplicates.AutoSizeMode = AutoSizeMode.GrowOnly;
                    this.m_btnRemoveDuplicates.AutoEllipsis = true;

                    this.m_btnRemoveDuplicates.FlatStyle = FlatStyle.Flat;
                    this.m_btnRemoveDuplicates.Enabled = false;
                    this.m_btnRemoveDuplicates.Dock = DockStyle.Right;
                    this.m_btnRemoveDuplicates.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
                    this.m_btnRemoveDuplicates.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    pnlControls.Controls.Add(m_btnRemoveDuplicates);
                    this.m_btnRemoveDuplicates.Click += new System.EventHandler(this.btnDeDuplicate_Click);
                }
                #endregion


				this.m_lblFoundCount = new System.Windows.Forms.Label();
				this.m_lblFoundCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this.m_lblFoundCount.Name = ControlNames.lblFoundCount.ToString();
				// This is only an initial value; later text comes from OnUpdateFoundCountString.
				this.m_lblFoundCount.Text = System.Convert.ToString(this.m_DataTableWithPaging.TotalItemsFoundCount);
				this.m_lblFoundCount.Margin = new System.Windows.Forms.Padding(5,5,5,5);
				this.m_lblFoundCount.AutoSize = true;
				this.m_lblFoundCount.RightToLeft = RightToLeft.No;
				this.m_lblFoundCount.TextAlign = System.Drawing.ContentAlignment.TopLeft;
				// A bold copy of the shared message font is used when one is set; otherwise the
				// control's own font is used.
				if(MessageClass.m_font != null)
				{
					this.m_lblFoundCount.Font = new System.Drawing.Font (MessageClass.m_font, FontStyle.Bold);
				}
				else
				{
					this.m_lblFoundCount.Font = new System.Drawing.Font (this.Font, FontStyle.Bold);
				}
				this.m_lblFoundCount.Dock = DockStyle.Left;
				pnlControls.Controls.Add( this.m_lblFoundCount);

                // This label is added after the count label. WinForms docks the last-added control
                // first, so the header takes the far left edge and the count follows to its right.
                this.m_lblFoundCountHeader = new System.Windows.Forms.Label();
                this.m_lblFoundCountHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.m_lblFoundCountHeader.Name = ControlNames.lblFoundCount + "_" + l_strTableName;
                setText_FoundCountHeader();
                this.m_lblFoundCountHeader.RightToLeft = RightToLeft.No;
                this.m_lblFoundCountHeader.AutoSize = true;
                this.m_lblFoundCountHeader.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
                this.m_lblFoundCountHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                if (MessageClass.m_font != null)
                {
                    this.m_lblFoundCountHeader.Font = new System.Drawing.Font(MessageClass.m_font, FontStyle.Bold);
                }
                else
                {
                    this.m_lblFoundCountHeader.Font = new System.Drawing.Font(this.Font, FontStyle.Bold);
                }
                this.m_lblFoundCountHeader.Dock = DockStyle.Left;
                pnlControls.Controls.Add(this.m_lblFoundCountHeader);

                // The strip height is 5 plus the filter control's default height; for example, a
                // default height of 20 gives 25. The width of 0 is ignored because Dock Top
                // stretches the panel.
                int l_height = 5;
                l_height += FiltersUserControl.m_defaultSize.Height;
				this.pnlControls.Size = new System.Drawing.Size(0,l_height);
				this.Dock = DockStyle.Fill;
				
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,CLASS_NAME,p_excp);
			}
            finally
            {
                p_dataTableWithPaging = null;
            }			
		}

        private delegate void delegate_UpdateUI();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void m_DataTableWithPaging_OnDataTableUpdateComplete()
        {
            try
            {
                // Invoke re-runs this method on the UI thread. Passing true only takes effect if
                // the button has not been renamed by a click.
                if (this.InvokeRequired)
                {
                    Invoke(new delegate_UpdateUI(m_DataTableWithPaging_OnDataTableUpdateComplete));
                    return;
     
                }
                enableBtnRemoveDuplicates(true);
            }
            catch (Exception p_excp)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_DataTableWithPaging_OnDataTableUpdateComplete", p_excp);
            }           
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setText_FoundCountHeader()
        {
            string l_tableName = string.Empty;
            string l_strResKey = string.Empty;
            try
            {

                // The label text is looked up by a key built from the table name and upper-cased;
                // for example, a table named "Contacts" gives
                // SEARCHUSERCONTROL_LBLFOUNDCOUNT_CONTACTS. With no table, the key ends in the
                // bare underscore.
                if (m_DataTableWithPaging != null && m_lblFoundCountHeader != null)
                {
                    l_tableName = m_DataTableWithPaging.TableName;
                }
                l_strResKey = "SEARCHUSERCONTROL_LBLFOUNDCOUNT_" + l_tableName;
                l_strResKey = l_strResKey.ToUpper();
                m_lblFoundCountHeader.Text = ResourceFetcher.GetStringValue(l_strResKey);
            }
            catch (Exception p_excp)
            {
                SearchUserControl.LogError(CLASS_NAME, "setText_FoundCountHeader", p_excp);
            }           
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setText_btnRemoveDuplicates()
        {
            try
            {
                this.m_btnRemoveDuplicates.Text = ResourceFetcher.GetString("COMMON_ACTION_REMOVEDUPLICATE");
            }
            catch (Exception p_excp)
            {
                SearchUserControl.LogError(CLASS_NAME, "setText_btnRemoveDuplicates", p_excp);
            }
        }
		/// <summary>
		/// Restores the duplicates button's original name and disables it, so the next
		/// update-complete event can enable it again. The count label is blanked.
		/// </summary>
		internal virtual void Reset()
		{
			try
			{
				if( this.m_lblFoundCount != null )
				{
					this.m_lblFoundCount.Text = string.Empty;
				}
				if( this.m_btnRemoveDuplicates != null )
				{
					setText_btnRemoveDuplicates();
                    this.m_btnRemoveDuplicates.Name = ControlNames.btnRemoveDuplicates.ToString();
					this.m_btnRemoveDuplicates.Enabled = false;
				}
				
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"Reset",p_excp);
			}
		}

        internal delegate void delegate_LanguageChanged(string p_language);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void OnLanguageChanged(string p_language)
		{
			try
			{
                // Before a handle exists, Invoke cannot marshal and InvokeRequired reads false, so
                // the method returns early.
                if (!this.IsHandleCreated)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.Invoke(new delegate_LanguageChanged(OnLanguageChanged), new object[] {  p_language });
					return;
				}
				
				try
				{
					if( this.m_lblFoundCountHeader != null )
					{
						setText_FoundCountHeader();
					}
					if( this.m_btnRemoveDuplicates != null )
					{
                        setText_btnRemoveDuplicates();
					}
				}
				catch(Exception p_excp)
				{
                    SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", p_excp);
				}
			}
		
			catch(Exception )
			{
			}
            finally
            {
                p_language = null;
            }
		}
		#region "Custom"


        private delegate void delegate_UpdateFoundCountLabel(string p_strFoundCount);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataTableWithPaging_OnUpdateFoundCount(string p_strFoundCount)
		{
			try
			{
				// Updates are dropped when there is no handle or the table's Stop flag is set.
				// Invoke is synchronous, so the thread that raised the event waits until the label
				// has changed.
				if(this.IsHandleCreated && 	!m_DataTableWithPaging.Stop)
				{					
					this.Invoke(new delegate_UpdateFoundCountLabel(upadateFoundCountLabel), new object[] { p_strFoundCount });
				}
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"DataTableWithPaging_OnUpdateFoundCount",p_excp);
			}
		}
	
		

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void upadateFoundCountLabel(string p_strFoundCount)
		{
			try
			{
				if( this.m_lblFoundCount != null )
				{
					this.m_lblFoundCount.Text = p_strFoundCount;
				}
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"upadateFoundCountLabel",p_excp);
			}
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnDeDuplicate_Click(object sender, System.EventArgs e)
		{
			try
			{
                // Only a button that still has its original name starts a removal, so a second
                // click during a run does nothing.
                Button l_btn = sender as Button;
				if( this.m_DataTableWithPaging == null )
				{
					return;
				}

				if( l_btn.Name == ControlNames.btnRemoveDuplicates.ToString())
				{
					// The processing indicator is raised on the UI thread before the work is
					// queued. RemoveDuplicates then runs on a thread-pool thread, using the paging
					// table as its state.
					this.m_OnShowProcessing( this.m_DataTableWithPaging.TableName);				
					ThreadPool.QueueUserWorkItem( new WaitCallback(this.RemoveDuplicates),this.m_DataTableWithPaging);
					l_btn.Enabled = false;
					// After the rename, enableBtnRemoveDuplicates keeps the button disabled until
					// Reset restores the name.
					l_btn.Name = ControlNames.btnAddduplicates.ToString();
				}
				
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"btnDeDuplicate_Click",p_excp);
			}
		}
	
		
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void enableBtnRemoveDuplicates(bool enable)
		{
			try
			{
				if( this.m_btnRemoveDuplicates == null )
				{
					return;
				}

                // Any name other than the original forces the button to disabled, whatever value
                // is passed in.
                if (this.m_btnRemoveDuplicates.Name == ControlNames.btnRemoveDuplicates.ToString())
				{
					this.m_btnRemoveDuplicates.Enabled = enable;
				}
				else
				{
					this.m_btnRemoveDuplicates.Enabled = false;
				}
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"enableBtnRemoveDuplicates",p_excp);
			}
		}

		
	
       


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void addDuplicates(object sender)
		{
			try
			{			
				((ProcessResultItem.ProcessResultItem)sender).ShowDuplicates();
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"addDuplicates",p_excp);	
			}			
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveDuplicates(object sender)
		{
			try
			{
				((ProcessResultItem.ProcessResultItem)sender).RemoveDuplicates();
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"addDuplicates",p_excp);	
			}			
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual ArrayList GetSelectedItemObjects()
		{
			return new ArrayList();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual ArrayList GetCurrentSelectedItemObject()
        {
            return new ArrayList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void m_OnStartItemPreview(object p_item)
        {
            try
            {
                // With no subscribers the preview is silently skipped.
                if (this.OnStartItemPreview != null)
                {
                    this.OnStartItemPreview(p_item);
                }
            }
            catch (Exception p_excp)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnShowProcessing", p_excp);
            }
            finally
            {
                p_item = null;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void m_OnShowProcessing( string p_tableName)
		{
			try
			{
				if(this.OnShowProcessing != null)
				{
					this.OnShowProcessing(p_tableName );
				}
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"m_OnShowProcessing",p_excp);
			}
            finally
            {
                p_tableName = null;
            }
		}


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected ContextMenuStrip m_OnGettingContextMenu()
		{
			// Returns null when nobody subscribes or the handler throws.
			ContextMenuStrip l_contextMenu = null;
			try
			{
				if(this.OnContextMenuRequest != null)
				{
					l_contextMenu =  OnContextMenuRequest(  );										
				}
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"m_OnGettingContextMenu",p_excp);
			}
			return l_contextMenu;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void m_OnResultRequest(object p_ID, out object p_resultItem)
		{
            // An out parameter must be assigned on every path, including when there is no
            // subscriber or the handler throws, so it is set to null first.
            p_resultItem = null;
            try
            {				
                if (this.OnResultRequest != null)
				{
                    this.OnResultRequest(p_ID,out p_resultItem);					
                }
			}
			catch(Exception p_excp)
			{
				SearchUserControl.LogError(CLASS_NAME,"m_OnResultRequest",p_excp);
			}
			finally
			{
				p_ID = null;
			}
		}
		

		#endregion

	}
}
