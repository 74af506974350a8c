/*
 * Shows search results in a paged tree-list grid placed inside the base list control's panel, and
 * turns grid events into item previews. SetBindingDataSource wires the grid's events and then
 * binds the result table. For the first row added, and for each selected row, the row's tag goes
 * to a thread-pool callback that resolves it through m_OnResultRequest and passes the result to
 * m_OnStartItemPreview. In the grid named after the auto-preview table, each added row whose item
 * is a Mail gets a token array from the OnGetTokensForAutoPreview subscriber. That array is stored
 * in the row details and painted under the row as wrapped, optionally highlighted text while
 * IsAutoPreviewOn is set. Checked rows collect in the data table's CheckedRows list, and the row
 * under the last right-click is kept for the context menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CG.Controls.Grid;
using CG.Controls.Grid.Kernel;
using CG.Controls.Grid.Data;
using CG.Controls.Grid.Events;
using CG.Controls.Grid.Util;
using TORTEZA.SysMessagingItems;
using SelriVel.UI.MailPreview;


using TORTEZA.MessagingHelper;

namespace SelriVel.Tools.SearchUI
{
	public partial class TreeListViewForResults : ListViewForResults
	{
		#region Constructor, Destructor & Variables

		/// <summary>
		/// Class name passed to SearchUserControl.LogError by each handler here, so logged errors
		/// can be traced to this control.
		/// </summary>
		private const string CLASS_NAME = "TreeListViewForResults";

		/// <summary>
		/// The one grid this control shows; it is created in the constructor and added to
		/// panelListView, and most members use it without a null check.
		/// </summary>
		private TreeListViewWithPaging m_treeListView;
		/// <summary>
		/// Row under the last right-click that opened the context menu;
		/// GetCurrentSelectedItemObject reads its tag, and Reset clears it.
		/// </summary>
		private TreeListRow m_currentTreeViewRow;

		/// <summary>
		/// default constructor.
		/// </summary>
		/// <param name="p_dataTableWithPaging">DataTable for the SearchResults of "SELECT" Query</param>
		public TreeListViewForResults(DataTableWithPaging p_dataTableWithPaging)
			: base(p_dataTableWithPaging)
		{
			InitializeComponent();

			m_treeListView = new TreeListViewWithPaging();
			m_treeListView.Dock = DockStyle.Fill;
			// A font set on MessageClass.m_font takes priority, the same choice
			// treeListView_RowDetailsPaint makes when painting previews; otherwise the grid
			// inherits this control's font.
			if (MessageClass.m_font != null)
				m_treeListView.Font = MessageClass.m_font;
			else
				m_treeListView.Font = this.Font;
			// AddRowDetails and treeListView_RowDetailsPaint compare this name with
			// MessageClass.m_AutoPreviewTableName to decide whether auto-preview applies to this
			// grid.
			m_treeListView.Name = p_dataTableWithPaging.TableName;
			m_treeListView.Dock = DockStyle.Fill;
			m_treeListView.BringToFront();
			m_treeListView.Refresh();

			// Processes pending window messages, which can run other event handlers, before the
			// grid joins panelListView.
			Application.DoEvents();
			panelListView.Controls.Add(m_treeListView);
			m_treeListView.Dock = DockStyle.Fill;
		}

		#endregion


		#region GUI initializer

		/// <summary>
		/// Subscribing to events
		/// </summary>
		private void RegisterTreeListViewEvents(bool p_register)
		{
			// Removal works with fresh delegate instances because delegates compare equal when
			// they share target and method.
			if (p_register)
			{
				m_treeListView.RowDetailsPaint += new RowDetailsPaintEventHandler(treeListView_RowDetailsPaint);
				m_treeListView.BeforeRowAdd += new BeforeRowAddEventHandler(treeListView_BeforeRowAdd);
				m_treeListView.OnAddRowDetails += new TreeListViewWithPaging.AddRowDetails(AddRowDetails);
				m_treeListView.AfterSelectionChange += new AfterSelectionChangeEventHandler(treeListView_AfterSelectionChange);
				m_treeListView.MouseClick += new MouseEventHandler(treeListView_MouseClick);
			}
			else
			{
				m_treeListView.RowDetailsPaint -= new RowDetailsPaintEventHandler(treeListView_RowDetailsPaint);
				m_treeListView.BeforeRowAdd -= new BeforeRowAddEventHandler(treeListView_BeforeRowAdd);
				m_treeListView.OnAddRowDetails -= new TreeListViewWithPaging.AddRowDetails(AddRowDetails);
				m_treeListView.AfterSelectionChange -= new AfterSelectionChangeEventHandler(treeListView_AfterSelectionChange);
				m_treeListView.MouseClick -= new MouseEventHandler(treeListView_MouseClick);
			}
		}


		/// <summary>
		/// Reset the values. i.e. empty 
		/// </summary>
		internal override void Reset()
		{
			try
			{
				// The remembered row is cleared first, so GetCurrentSelectedItemObject returns an
				// empty list after a reset; if the grid reset throws, the error is logged and
				// base.Reset is skipped.
				m_currentTreeViewRow = null;
				m_treeListView.Reset();
				base.Reset();
			}
			catch (Exception e)
			{
				SearchUserControl.LogError(CLASS_NAME, "Reset", e);
			}
		}


		#endregion


		#region OnLanguageChanged

		/// <summary>
		/// Public method called when language is changed.
		/// </summary>
		/// <param name="p_language"></param>
		internal override void OnLanguageChanged(string p_language)
		{
			try
			{
				// Without a window handle Invoke cannot marshal, so a language change arriving
				// before the control has a handle is ignored.
				if (!IsHandleCreated)
					return;
				if (InvokeRequired)
				{
					// Re-enters this method on the UI thread and blocks until it finishes; that
					// second call takes the else branch.
					this.Invoke(new delegate_LanguageChanged(OnLanguageChanged), new object[] { p_language });
					return;
				}
				else
				{
					base.OnLanguageChanged(p_language);

					if (null != m_treeListView)
						m_treeListView.OnLanguageChanged(p_language);
				}
			}
			catch (Exception e)
			{
				SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", e);
			}
		}


		#endregion


		#region Methods

		/// <summary>
		/// setting BindingDataSource of the control
		/// </summary>
		/// <param name="p_visibleColumnsDictionary">Collection to be shown on UI</param>
		public void SetBindingDataSource(Dictionary<string, string> p_visibleColumnsDictionary)
		{
			try
			{
				// Handlers are attached before binding so they are in place for rows the binding
				// adds, including the first row that triggers the initial preview.
				RegisterTreeListViewEvents(true);
				m_treeListView.SetBindingDataSource(this.m_DataTableWithPaging, p_visibleColumnsDictionary);
			}
			catch (Exception e)
			{
				SearchUserControl.LogError(CLASS_NAME, "SetBindingDataSource", e);
			}
		}


		#endregion


		#region Events

		/// <summary>
		/// BeforeRowAdd event of GridView
		/// get the message-item again since the cached one might not contain info for heavy-weight lvw.
		/// </summary>
		private void treeListView_BeforeRowAdd(object sender, RowCancelEventArgs e)
		{
			try
			{
				// When the grid is still empty the incoming row is the first one, so its tag is
				// previewed at once without waiting for a selection; the preview work runs on a
				// thread-pool thread, not on the thread raising the event.
				if (((TreeListElement)(((RowEventArgs)e).Row)).TreeListView.Rows.Count == 0)
				{
					Object objLastClassInstance = ((RowEventArgs)e).Row.Tag;
					System.Threading.ThreadPool.QueueUserWorkItem(treeListView_RowSelectionChanged, objLastClassInstance);
				}

				TreeListRowDetails objTreeListRowDetails = ((RowEventArgs)e).Row.RowDetails;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError(CLASS_NAME, "treeListView_BeforeRowAdd", ex);
			}
		}



		/// <summary>
		/// Matches the two-argument AddRowDetails overload, so the worker path can run it on the UI
		/// thread through Invoke.
		/// </summary>
		delegate void delegate_AddRowDetails(CG.Controls.Grid.Data.TreeListRow p_treeListRow, Tokens[] f_tokensForAutoPreview);
		private void AddRowDetails(TreeListRow p_treeListRow)
		{
			try
			{
				// A row added to an empty grid is selected and previewed straight away, as in
				// treeListView_BeforeRowAdd.
				if (p_treeListRow.TreeListView.Rows.Count < 1)
				{
					Object objLastClassInstance = p_treeListRow.Tag;
					p_treeListRow.IsSelected = true;

					//select in a new thread
					System.Threading.ThreadPool.QueueUserWorkItem(treeListView_RowSelectionChanged, objLastClassInstance);
				}

				// Only the grid named after the auto-preview table gets preview details here; rows
				// of other grids are collapsed when painted.
				if(p_treeListRow.TreeListView.Name.Equals(MessageClass.m_AutoPreviewTableName))
				{
					Object objLastClassInstance = null;
					Tokens[] f_tokensForAutoPreview = null;
					try
					{
						// m_OnResultRequest turns the row tag into the full item, and only Mail
						// items get preview tokens.
						m_OnResultRequest(p_treeListRow.Tag, out objLastClassInstance);

						if (null != objLastClassInstance && objLastClassInstance is Mail)
						{
							f_tokensForAutoPreview = m_GetTokensForAutoPreview(objLastClassInstance as Mail);
							// Nothing is attached once the data table's Stop flag is set or while
							// there is no window handle. Invoke blocks this thread until the UI
							// thread has stored the tokens.
							if (!(p_treeListRow.TreeListView as TreeListViewWithPaging).ObjDataTableWithPaging.Stop)
							{
								if (IsHandleCreated)
									this.Invoke(new delegate_AddRowDetails(AddRowDetails), new Object[] { p_treeListRow, f_tokensForAutoPreview });
							}
						}
					}
					catch (Exception e)
					{
						SearchUserControl.LogError(CLASS_NAME, "AddRowDetails", e);
					}
					finally 
					{
						objLastClassInstance = null;
						f_tokensForAutoPreview = null;
					}
				}
			}
			catch (Exception e)
			{
				SearchUserControl.LogError(CLASS_NAME, "AddRowDetails", e);
			}

		}

		internal delegate Tokens[] GetTokensForAutoPreview(TORTEZA.SysMessagingItems.Mail p_objEmailItem);

		internal event GetTokensForAutoPreview OnGetTokensForAutoPreview;
		/// <summary>
		/// Returns the tokens from the OnGetTokensForAutoPreview subscriber, or null when there is
		/// none or the handler throws; with several subscribers C# returns the last one's result. A
		/// null result later makes the painter shrink the details to one line.
		/// </summary>
		private Tokens[] m_GetTokensForAutoPreview(Mail mail)
		{
			try
			{
				if (OnGetTokensForAutoPreview != null)
				{
					return OnGetTokensForAutoPreview(mail);
				}
			}
			catch (Exception e)
			{
				SearchUserControl.LogError(CLASS_NAME, "m_GetTokensForAutoPreview", e);
			}
			return null;
		}

		/// <summary>
		/// Read by treeListView_RowDetailsPaint; Set_AutoPreview sets it after resizing rows, while
		/// the property setter alone changes no row.
		/// </summary>
		private bool m_isAutoPreviewOn = false;
		/// <summary>
		/// gets or sets IsAutoPreviewOn
		/// </summary>
		public bool IsAutoPreviewOn
		{
			get { return m_isAutoPreviewOn; }
			set { m_isAutoPreviewOn = value; }
		}
		/// <summary>
		/// Runs on the UI thread via Invoke. The tokens are stored under the key "TokenArray", the
		/// same key treeListView_RowDetailsPaint reads them back from, so the two must stay in
		/// step.
		/// </summary>
		private void AddRowDetails(TreeListRow p_treeListRow, Tokens[] f_tokensForAutoPreview)
		{
			try
			{
				CG.Controls.Grid.Data.TreeListRowDetails treeListRowDetails  = new TreeListRowDetails();
				treeListRowDetails.Data["TokenArray"] = f_tokensForAutoPreview;
				p_treeListRow.RowDetails = treeListRowDetails;
					p_treeListRow.RowDetails.ExpansionIndicatorHeight = 0;
					// Details take three lines of the grid font, e.g. a 15-pixel font height gives
					// 45 pixels; Set_AutoPreview uses the same height when re-expanding.
					p_treeListRow.RowDetails.Height = p_treeListRow.TreeListView.Font.Height*3;

			}
			catch (Exception e)
			{
				SearchUserControl.LogError(CLASS_NAME, "AddRowDetails", e);
			}
		}
		/// <summary>
		/// The row details paint event
		/// </summary>
		private void treeListView_RowDetailsPaint(object sender,RowDetailsEventArgs e)
		{
			try
			{
				// Preview is painted only when auto-preview is on and this is the auto-preview
				// grid; otherwise the row and its details are collapsed to zero height during
				// paint.
				if (false == IsAutoPreviewOn || 
					((TreeListElement)e.Row).TreeListView.Name.Equals(MessageClass.m_AutoPreviewTableName) == false )
				{
					e.Row.IsExpanded = false;
					e.Row.RowDetails.Height = 0;
				}
				else
				{
					//Draw the horizontal line just below the row 

					Point ptTemp = new Point(((TreeListElement)e.Row).Bounds.Location.X, e.Bounds.Bottom - 1);
					Point ptTemp2 = new Point(e.Bounds.Right, e.Bounds.Bottom - 1);

					// The border runs one pixel above the bottom of the details area, from the
					// row's left edge to the details' right edge, in MessageClass.m_BorderColor.
					e.Graphics.DrawLine(new Pen(MessageClass.m_BorderColor), ptTemp,ptTemp2);

					// Text is laid out inside the rectangle GraphicUtil.GetRectangle derives from
					// the details bounds with 5, and that rectangle is first filled white.
					Rectangle rcTemp = GraphicUtil.GetRectangle(e.Bounds, 5);

					SolidBrush backBrush = new SolidBrush(Color.White);
					try
					{
						e.Graphics.FillRectangle(backBrush, rcTemp);
					}
					finally
					{
						if (null != backBrush)
							backBrush.Dispose();				
					}

					// Tokens stored by the two-argument AddRowDetails; a null or empty array
					// shrinks the details to a single font line instead of drawing.
					Tokens[] f_tokensForAutoPreview = (Tokens[])e.Row.RowDetails.Data["TokenArray"];
					// The same font choice as the grid's in the constructor; it also drives all
					// measuring in DrawTextOnRectangle.
					Font f_currentFont = this.Font;
					if (null != MessageClass.m_font)
						f_currentFont = MessageClass.m_font;
					if (null != f_tokensForAutoPreview && f_tokensForAutoPreview.Length > 0)
					{
						DrawTextOnRectangle(e.Graphics, rcTemp, f_tokensForAutoPreview, f_currentFont);
					}
					else
					{
						//if there are no tokens to be highlighted/displayed.. hide RowDetails.
						e.Row.RowDetails.IsExpanded = false;
						e.Row.RowDetails.Height = f_currentFont.Height;
					}

				}//end-else

			}
			catch (Exception ex)
			{
				SearchUserControl.LogError(CLASS_NAME, "treeListView_RowDetailsPaint", ex);
			}
		}


		/// <summary>
		/// AfterSelectionChange event of GridView
		/// </summary>
		private void treeListView_AfterSelectionChange(Object sender, TreeListElementEventArgs e)
		{
			try
			{
				//set the item count of the current list to the title.
				try
				{
					// Passes the data table's name to m_OnShowProcessing; this step has its own
					// try so a failure here still lets the checked-list update and preview below
					// run.
					if (sender is TreeListViewWithPaging)
					{
						if (((TreeListViewWithPaging)sender).ObjDataTableWithPaging != null)
						{
							string strItemCount = ((TreeListViewWithPaging)sender).ObjDataTableWithPaging.TableName;
							m_OnShowProcessing(strItemCount);
						}
					}
				}
				catch (Exception ex)
				{
					SearchUserControl.LogError(CLASS_NAME, "treeListView_AfterSelectionChange", ex);
				}

				// Rows with no tag are ignored, so neither the checked list nor the preview
				// changes.
				Object objLastClassInstance = ((TreeListRow)e.RelatedElement).Tag;

				if (null == objLastClassInstance)
					return;

				if (e.RelatedElement.IsSelected && e.RelatedElement is TreeListRow)
				{
                        TreeListViewWithPaging treeListGrid = sender as TreeListViewWithPaging;
                        // Check state is tracked only when the table has a checkbox column. It is
                        // read by comparing the row's string form with the names of
                        // CheckState.Checked and CheckState.Unchecked; any other string leaves
                        // CheckedRows as it is.
                        if (treeListGrid.ObjDataTableWithPaging.AddCheckBoxColumn)
                        {
                            try
                            {
                                objLastClassInstance = (e.RelatedElement as TreeListRow).Tag;
                                if (Convert.ToString(e.RelatedElement) == Convert.ToString(CheckState.Checked))
                                {
                                    // The list is created on the first check; the Contains test
                                    // keeps each tagged item in it at most once, and
                                    // GetSelectedItemObjects returns a copy of it.
                                    if (null == treeListGrid.ObjDataTableWithPaging.CheckedRows)
                                        treeListGrid.ObjDataTableWithPaging.CheckedRows = new ArrayList();

                                    //CHECK IN EMAIL
                                    if (objLastClassInstance != null && !treeListGrid.ObjDataTableWithPaging.CheckedRows.Contains(objLastClassInstance))
                                    {
                                        treeListGrid.ObjDataTableWithPaging.CheckedRows.Add(objLastClassInstance);
                                    }
                                }
                                else if (Convert.ToString(e.RelatedElement) == Convert.ToString(CheckState.Unchecked))
                                {
                                    //UNCHECK EMAIL
                                    if (null != treeListGrid.ObjDataTableWithPaging.CheckedRows)
                                    {
                                        if (treeListGrid.ObjDataTableWithPaging.CheckedRows.Contains(objLastClassInstance))
                                            treeListGrid.ObjDataTableWithPaging.CheckedRows.Remove(objLastClassInstance);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "treeListView_AfterSelectionChange", ex);
                            }
                        }

                       // Each selected row, checked or not, is previewed on a thread-pool thread.
                       System.Threading.ThreadPool.QueueUserWorkItem(treeListView_RowSelectionChanged, objLastClassInstance);

				}
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError(CLASS_NAME, "treeListView_AfterSelectionChange", ex);
			}
		}

		/// <summary>
		/// MouseClick event of GridView
		/// To show contextMenu in the list
		/// </summary>
		private void treeListView_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
                // Only right-clicks open the menu, and only when a context menu is set.
                if (e.Button == MouseButtons.Right && m_GridViewContextMenu != null)
				{
					TreeListViewHitInfo hitInfo = ((TreeListViewWithPaging)sender).HitTest(e.X, e.Y);
					int iRowIndex = hitInfo.RowIndex;
					// A click outside any row gives a negative index, so no row is remembered and
					// no menu appears; otherwise the row is stored for
					// GetCurrentSelectedItemObject before the menu opens at the click point.
					if (iRowIndex >= 0)
					{
						m_currentTreeViewRow = (sender as TreeListViewWithPaging).Rows[iRowIndex];
						m_GridViewContextMenu.Show((Control)sender, new Point(e.X, e.Y));
					}
				}
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError(CLASS_NAME, "treeListView_MouseClick", ex);
			}
		}

		/// <summary>
		/// Thread-pool callback shared by BeforeRowAdd, AddRowDetails and AfterSelectionChange:
		/// resolves the tag through m_OnResultRequest and hands the result, possibly null, to
		/// m_OnStartItemPreview. It runs off the UI thread, and errors are only logged.
		/// </summary>
		private void treeListView_RowSelectionChanged(Object p_tag)
		{
			Object objLastClassInstance = null;
			try
			{
				m_OnResultRequest(p_tag, out objLastClassInstance);
				m_OnStartItemPreview(objLastClassInstance);
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError(CLASS_NAME, "treeListView_RowSelectionChanged", ex);
			}
			finally
			{
				p_tag = null;
				objLastClassInstance = null;
			}
		}

		#endregion


		#region PreviewSelectedItem and related variables

		/// <summary>
		/// Lays the tokens out as flowing text in the rectangle. Position is kept as one running
		/// width, objLastTotalWidth, as if all text sat on a single line, and GetCurrentCoordinate
		/// turns it into x and y by dividing by the rectangle width. A token that fits on its line
		/// is drawn whole; one that does not is split at spaces and drawn word by word with
		/// wrapping. Highlighted tokens get a background in their own colour.
		/// </summary>
		private void DrawTextOnRectangle(Graphics p_objGraphics, RectangleF p_objRectF, Tokens[] p_arrTokens, Font p_Font)
		{
			p_objGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			SolidBrush textBrush = new SolidBrush(Color.Black);
			float fnStartXPoint = p_objRectF.Width;
			float fnStartYPoint = p_objRectF.Height;
			SizeF objLastTotalWidth = SizeF.Empty;
			string strPreScanString = "";
			Brush objBoldBrush = new SolidBrush(Color.Black);

			//helps us to return from PreScan (Optimization)
			int iTotalTokensScanned = 0;

			PointF objPointFMax = new PointF(0,0);

			// MeasureTrailingSpaces makes a word's trailing space count in its measured width, so
			// the running width matches what is drawn.
			StringFormat formatStringTemp = new StringFormat(StringFormat.GenericTypographic);
			formatStringTemp.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			Size objMaxSize = new Size(Int32.MaxValue, Int32.MaxValue);

			// A null array draws nothing; the rectangle stays as the caller filled it.
			if (null == p_arrTokens)
				return;

			foreach (Tokens tokenTemp in p_arrTokens)
			{
				Brush objToBeHighlightedBrush = null;
				try
				{
					//since we need to stop scanning the tokens after preview 
					//complete, but some tokens can be repeated in the preview 
					//so just incerement the scanned tokens variable to keep track
					iTotalTokensScanned++;

					objToBeHighlightedBrush = new SolidBrush(tokenTemp.objColor);

					RectangleF rectFTemp = RectangleF.Empty;

					string strSubString = tokenTemp.value;

					int iSubStringLength = strSubString.Length;

					SizeF objSubStrSize = p_objGraphics.MeasureString(strSubString, p_Font, Int32.MaxValue, formatStringTemp);

					SizeF objSostrSize = p_objGraphics.MeasureString(" ", p_Font, Int32.MaxValue, formatStringTemp);
					SizeF objSizeSingle = p_objGraphics.MeasureString(tokenTemp.value, p_Font);



					SizeF objCurrentTotalSize = SizeF.Empty;

					float iStingXPoint;
					float iStingYPoint;

					// objCurrentTotalSize is empty, so GetCurrentCoordinate never moves a whole
					// token to the next line; that is left to GetTempRectangle and the word split
					// below.
					GetCurrentCoordinate(ref p_objGraphics, ref p_objRectF, ref objLastTotalWidth, ref objCurrentTotalSize, ref p_Font,
													out iStingXPoint, out iStingYPoint);

					// A start at or below the bottom edge means no room is left, so the remaining
					// tokens are skipped too.
					if ((iStingYPoint) >= p_objRectF.Y + p_objRectF.Height)
						break;
					// In untokenized mode the whole token must fit on the current line, or an
					// empty rectangle comes back.
					rectFTemp = GetTempRectangle(ref iStingXPoint, ref iStingYPoint, ref p_objRectF, ref objSubStrSize, false);

					if (rectFTemp.IsEmpty)
					{
						//reset the Graphics Coordinates & change the Rect Details
						string[] arSubstring = null;
						// Splitting on single spaces keeps empty entries, so consecutive spaces
						// give empty words that are still drawn and measured as one space each.
						arSubstring = tokenTemp.value.Split(new string[] { " " }, StringSplitOptions.None);

						if (null != arSubstring)
						{

							foreach (string strTemp in arSubstring)
							{

								SizeF objSplitedTokenSize = p_objGraphics.MeasureString(strTemp + " ", p_Font, Int32.MaxValue, formatStringTemp);
								// Unlike the whole-token call, the word size is passed here, so a
								// word wider than the space left moves to the next line and the
								// skipped space is added to objLastTotalWidth through the ref
								// parameter.
								GetCurrentCoordinate(ref p_objGraphics, ref p_objRectF, ref objLastTotalWidth, ref objSplitedTokenSize, ref p_Font,
																out iStingXPoint, out iStingYPoint);

								if ((iStingYPoint) > p_objRectF.Y + p_objRectF.Height)
									break;
								// Tokenized mode may wrap the word to the next line; it then
								// widens objSplitedTokenSize by the space left on the old line, so
								// adding it to the running width below skips that space. An empty
								// result ends this token's words.
								rectFTemp = GetTempRectangle(ref iStingXPoint, ref iStingYPoint, ref p_objRectF, ref objSplitedTokenSize, true);
								if (rectFTemp.IsEmpty)
									break;

								if (tokenTemp.IsHighlighted)
									p_objGraphics.FillRectangle(objToBeHighlightedBrush, rectFTemp);
								p_objGraphics.DrawString(strTemp + " ", p_Font, textBrush, rectFTemp, formatStringTemp);

								strPreScanString = strPreScanString + strTemp + " ";
								// SizeF addition also sums heights, but placement reads only the
								// width.
								objLastTotalWidth = objLastTotalWidth + objSplitedTokenSize;
							}

						}
					}
					else
					{
						if (tokenTemp.IsHighlighted)
							p_objGraphics.FillRectangle(objToBeHighlightedBrush, rectFTemp);
						// Whole tokens are drawn with plain GenericTypographic, while words from a
						// split use formatStringTemp.
						p_objGraphics.DrawString(tokenTemp.value, p_Font, textBrush, rectFTemp, StringFormat.GenericTypographic);


						strPreScanString = strPreScanString + tokenTemp.value;
						objLastTotalWidth = objLastTotalWidth + objSubStrSize;
					}

					// Processing ends after the ninth token, counted whether it was drawn whole,
					// split or only partly drawn.
					if (iTotalTokensScanned == 9)
						break;
				}
				finally
				{
					if (null != objToBeHighlightedBrush)
						objToBeHighlightedBrush.Dispose();
					objToBeHighlightedBrush = null;
				}
            }



        }


        /// <summary>
        /// Converts the running width into a start point. With X = 10, width 200 and a running
        /// width of 450, the point is on row 2 at x = 10 + 50 = 60, with y equal to Y plus twice
        /// the height measured for "tmp". When p_objSplitTokenSize is non-empty and wider than the
        /// space left (here 150), the point moves down one token height to X, and that space is
        /// added to the caller's running width, giving 600. An exception is swallowed and leaves
        /// the point as far as it was set, initially (0, 0).
        /// </summary>
        private void GetCurrentCoordinate(ref Graphics p_objGraphics, ref RectangleF p_objMainRectF,
											ref SizeF p_objTotalSize, ref SizeF p_objSplitTokenSize,
											ref Font p_objFont, out float p_objNewX, out float p_objNewY)
        {
            p_objNewX = 0;
            p_objNewY = 0;

            try
            {
                StringFormat formatStringTemp = new StringFormat(StringFormat.GenericTypographic);
                formatStringTemp.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

                if (p_objTotalSize.IsEmpty == true)
                {
                    p_objNewX = p_objMainRectF.X;
                    p_objNewY = p_objMainRectF.Y;
                    return;
                }
                else if (p_objTotalSize.Width < p_objMainRectF.Width)
                {
                    p_objNewX = p_objTotalSize.Width + p_objMainRectF.X;
                    p_objNewY = p_objMainRectF.Y;
                    return;
                }
                else
                {
                    float fTempReminder = p_objTotalSize.Width % p_objMainRectF.Width;
                    int iMultiplierToFindRow = (int)(p_objTotalSize.Width / p_objMainRectF.Width);

                    SizeF objTmpSize1 = p_objGraphics.MeasureString("tmp", p_objFont, Int32.MaxValue, formatStringTemp);
                    // Wrapped rows step by the height of a measured sample string, not by the
                    // token height.
                    p_objNewY = (iMultiplierToFindRow * objTmpSize1.Height) + p_objMainRectF.Y;

                    if (fTempReminder == 0)
                    {
                        p_objNewX = p_objMainRectF.X;
                    }
                    else
                    {
                        p_objNewX = p_objMainRectF.X + fTempReminder;
                    }

                    float fThisRowRequiredRightSpace = p_objMainRectF.X + p_objMainRectF.Width - p_objNewX;


                    // Only the per-word call passes a non-empty size. After the move the running
                    // width is a whole number of widths (600 in the example), so the next call
                    // lands at the start of the same new line.
                    if (false == p_objSplitTokenSize.IsEmpty && p_objSplitTokenSize.Width > fThisRowRequiredRightSpace)
                    {
                        //Move the cursor to the next row
                        p_objNewY = p_objNewY + p_objSplitTokenSize.Height;
                        p_objTotalSize.Width = p_objTotalSize.Width + fThisRowRequiredRightSpace;
                        p_objNewX = p_objMainRectF.X;
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns where to draw a string of size p_objSubStrSize from the given start, or
        /// RectangleF.Empty when it cannot be placed; it must fit strictly inside the right edge
        /// and wholly above the bottom edge. In tokenized mode an overflowing string moves to the
        /// start of the next line, updating the caller's x and y through ref, and p_objSubStrSize
        /// is widened by the space left on the old line.
        /// </summary>
        private RectangleF GetTempRectangle(ref float p_objNewX, ref float p_objNewY,
											ref RectangleF p_objMainRectF, ref SizeF p_objSubStrSize,
											bool p_blIsTokenized)
        {
            RectangleF rectFTemp = RectangleF.Empty;

            bool blAtEndOfLine = false;

            try
            {
                //if new keyword is starting from the 0th point in the preview rect,
                //check whether the rect is exhausted or not.
                if (p_objNewX == p_objMainRectF.X)
                {
                    // For example a 450-wide string in a 200-wide rectangle needs two extra lines;
                    // a string narrower than the rectangle needs none, so the check reduces to
                    // whether the start is already at or past the bottom.
                    int fnNoOfLinesRequired = (int)(p_objSubStrSize.Width / p_objMainRectF.Width);
                    float fRequiredSize = fnNoOfLinesRequired * p_objSubStrSize.Height;

                    if ((p_objMainRectF.Y + p_objMainRectF.Height) <= (p_objNewY + fRequiredSize))
                    {
                        //Not sufficient to place this string
                        return RectangleF.Empty;
                    }

                }

                int iTimesRepeated = 0;

                // Space left on the original line, taken before any wrap; it is what gets added to
                // the size when the string moves down.
                float fstrSpace = p_objMainRectF.X + p_objMainRectF.Width - p_objNewX;
                do
                {
                    float fFontHeight = 0f;
                    fFontHeight = p_objSubStrSize.Height;

                    if ((p_objNewY + fFontHeight) > (p_objMainRectF.Y + p_objMainRectF.Height))
                    {
                        //Its exhausted, no more display is possible
                        return RectangleF.Empty;
                    }
                    else if ((p_objSubStrSize.Width + p_objNewX) > (p_objMainRectF.X + p_objMainRectF.Width))
                    {
                        if (!p_blIsTokenized)
                        {
                            //Its exhausted, no more display is possible
                            return RectangleF.Empty;
                        }

                        p_objNewY = p_objNewY + p_objSubStrSize.Height;
                        blAtEndOfLine = true;
                        p_objNewX = p_objMainRectF.X;

                        if ((p_objNewY + fFontHeight) > (p_objMainRectF.Y + p_objMainRectF.Height))
                        {
                            //Its exhausted, no more display is possible
                            return RectangleF.Empty;
                        }
                    }

                    // Strict comparison: a string ending exactly on the right edge does not fit.
                    if (p_objSubStrSize.Width + p_objNewX < p_objMainRectF.X + p_objMainRectF.Width)
                    {
                        rectFTemp = new RectangleF(p_objNewX, p_objNewY, p_objSubStrSize.Width, fFontHeight);
                        if (blAtEndOfLine == true)
                        {
                            //Already a new resultant line, hence extend the size of the rect to full width
                            p_objSubStrSize.Width += fstrSpace;
                        }

                        return rectFTemp;
                    }

                    // A second pass only matters in tokenized mode; a word wider than the whole
                    // rectangle fails both passes and Empty is returned.
                    iTimesRepeated++;
                }
                while (iTimesRepeated < 2);
            }
            catch (Exception)
            {
            }
            return rectFTemp;

        }

        #endregion


        #region Selected Items (Check / UnCheck rows )

        /// <summary>
        /// Get the Selected Checked rows
        /// </summary>
        internal override ArrayList GetSelectedItemObjects()
        {
            // Returns a copy of the data table's CheckedRows, so callers can change the result
            // without changing the checked set; the list is empty when nothing was ever checked or
            // on error.
            ArrayList arrTempSelected = new ArrayList();
            try
            {
                TreeListViewWithPaging currentList = m_treeListView;

                if (null != currentList.ObjDataTableWithPaging.CheckedRows)
                {
                    arrTempSelected = new ArrayList(currentList.ObjDataTableWithPaging.CheckedRows);
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "addTreeListRow", e);
            }

            return arrTempSelected;
        }
        internal override ArrayList GetCurrentSelectedItemObject()
        {
            ArrayList arrabjSelected = new ArrayList();
            try
            {
                // Holds at most one item, the tag of the row last right-clicked, which may itself
                // be null; the list is empty if no row was right-clicked since creation or the
                // last Reset.
                if (null != m_currentTreeViewRow)
                {
                    Object objMail = m_currentTreeViewRow.Tag;
                    arrabjSelected.Add(objMail);
                }

            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "getCurrentSelectedItemObject", e);
            }

            return arrabjSelected;
        }

        #endregion

        #region AutoPreview

        /// <summary>
        /// Expands or collapses the details of each row that has them, then sets IsAutoPreviewOn;
        /// rows without details are left alone, and a failure on one row is logged before the loop
        /// goes on. Returns true once the loop completes and false only if the outer block throws.
        /// The finally block calls RefreshGrouping in every case, including after a return.
        /// </summary>
        internal bool Set_AutoPreview(bool p_isAutoPreviewOn)
        {
            try
            {
                if (p_isAutoPreviewOn)
                {
                    foreach (TreeListRow f_row in m_treeListView.Rows)
                    {
                        try
                        {
                            if (null != f_row.RowDetails)
                            {
                                f_row.RowDetails.IsExpanded = true;
                                // The same three-line height that AddRowDetails gives new rows.
                                f_row.RowDetails.Height = m_treeListView.Font.Height*3;
                            }
                        }
                        catch (Exception e)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "AutoPreview_Click [f_row.RowDetails] ", e);
                        }
                    }
                    IsAutoPreviewOn = true;
                   
                    return true;
                }
                else
                {
                    foreach (TreeListRow f_row in m_treeListView.Rows)
                    {

                        try
                        {
                            if (null != f_row.RowDetails)
                            {
                                f_row.RowDetails.IsExpanded = false;
                                f_row.RowDetails.Height = 0;
                            }
                        }
                        catch (Exception e)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "AutoPreview_Click", e);
                        }
                    }
                    IsAutoPreviewOn = false;
                    return true;
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "AutoPreview_Click", e);
            }
            finally
            {
                try
                {
                    if (null != m_treeListView)
                        m_treeListView.RefreshGrouping();
                }
                catch (Exception)
                {
                }

            }
            return (false);
        }

        #endregion
    }
}
