	/*
	 * Keeps a fixed-size window of rows in the inherited m_dataTable over a larger ordered result
	 * set, fetching single results by index through TryFetchObject. StartIndex and EndIndex hold
	 * the result indices of the first and last rows, and each set through these properties raises
	 * OnDataTableUpdated unless Stop is true. AddDataTableRow fills the window from the front.
	 * UpdateDataTable then scrolls it by dropping a row at one edge and inserting a fetched one at
	 * the other, once per step of the requested UpdateType. Listeners may take over row insertion
	 * through OnInsertRow, and exceptions are logged and swallowed rather than rethrown.
	 */
	#region Using Directives
	using System;
	using System.Collections;
	using System.Data;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
using System.Collections.Generic;
	#endregion

	namespace SelriVel.Tools.SearchUI
	{
		#region DataTableWithPaging Class
		/// <summary>
		/// Subclasses supply TryFetchObject, and this class manages the window indices, row
		/// swapping and event raising.
		/// </summary>
		public abstract class DataTableWithPaging : ClassDataTable
		{
			#region Private Members

			private const string CLASS_NAME = "DataTableWithPaging";
			/// <summary>
			/// -1 in both indices means the window holds no rows yet.
			/// </summary>
			private int m_endIndex = -1;
			private int m_startIndex = -1;
			private ArrayList m_checkedRows;
			/// <summary>
			/// When true, index changes raise no OnDataTableUpdated, and TryInsertPreviousRow gives
			/// up after its fetch.
			/// </summary>
			private bool m_Stop;
			private int m_MAXItemPerPage = 20;
			/// <summary>
			/// Upper bound for scrolling forward: TryInsertNextRow never fetches past index
			/// m_totalItemsFoundCount - 1.
			/// </summary>
			private long m_totalItemsFoundCount;
			private string[] m_columnsToHide;

			#endregion

			#region Abstract Methods

			/// <summary>
			/// Returns false when the item at p_index cannot be supplied, and the current scroll
			/// loop in UpdateDataTable then stops.
			/// </summary>
			internal abstract bool TryFetchObject(int p_index, out object p_objResult, out object p_objToAdd);

			#endregion

			#region Properties

			public MessagingItemType ResultItemType
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// The table name is parsed as a MessagingItemType, so an unrecognised name
					// yields NONE.
					if (m_dataTable != null)
						return ConvertStringToMessagingItemType(m_dataTable.TableName);
					else
						return MessagingItemType.NONE;
				}
			}

			public DataColumnCollection Columns
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					if (m_dataTable != null)
						return m_dataTable.Columns;
					else
						return null;
				}
			}

			protected int EndIndex
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					return m_endIndex;
				}
				set
				{
					m_endIndex = value;
					// The event always carries both indices, so setting StartIndex and then
					// EndIndex raises it twice, the first time with the old end.
					if (!Stop && OnDataTableUpdated != null) OnDataTableUpdated(m_startIndex, m_endIndex);
				}
			}

			protected int StartIndex
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					return m_startIndex;
				}
				set
				{
					m_startIndex = value;
					if (!Stop && OnDataTableUpdated != null) OnDataTableUpdated(m_startIndex, m_endIndex);
				}
			}

			public ArrayList CheckedRows
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					return m_checkedRows;
				}
				set
				{
					m_checkedRows = value;
				}
			}

			public bool Stop
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					return m_Stop;
				}
				set
				{
					m_Stop = value;
				}
			}

			public int PagingSize
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					return m_MAXItemPerPage;
				}
				set
				{
					m_MAXItemPerPage = value;
				}
			}

			public long TotalItemsFoundCount
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					return m_totalItemsFoundCount;
				}
				set
				{
					// Besides storing the count, the setter pushes the formatted text from
					// GetFoundCountString to any listener.
					m_totalItemsFoundCount = value;
					string foundCountString = string.Empty;
					if (OnUpdateFoundCountString != null)
					{
						foundCountString = this.GetFoundCountString();
						OnUpdateFoundCountString(foundCountString);
					}
				}
			}

			public string TableName
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
				{
					if (m_dataTable != null)
						return m_dataTable.TableName;
					else
						return string.Empty;
				}
			}

			public string[] ColumnsToHide
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return m_columnsToHide; }
				set { m_columnsToHide = value; }
			}
			#endregion

			#region Events

			#region DataTableUpdateComplete Event
			internal delegate void DataTableUpdateComplete();
			internal event DataTableUpdateComplete OnDataTableUpdateComplete;
			#endregion

			#region EventAddDataTableRow Event

			/// <summary>
			/// m_OnAddDataTableRow raises this event but ignores the bool the handler returns.
			/// </summary>
			internal delegate bool EventAddDataTableRow(object p_objToAdd, Dictionary<string, object> p_extraColumns, int p_index);
			internal event EventAddDataTableRow OnAddDataTableRow;

			#endregion

			#region DataTableUpdate Event

			internal delegate void DataTableUpdated(int p_start, int p_end);
			internal event DataTableUpdated OnDataTableUpdated;

			#endregion

			#region BindDataTable event

			internal delegate void BindDataTable();
			internal event BindDataTable OnBindDataTable;

			#endregion

			#region UnbindDataTable event
			internal delegate void UnbindDataTable();
			internal event UnbindDataTable OnUnbindDataTable;
			#endregion

			#region RowInserted event

			internal delegate void RowInserted(UpdatePosition p_updatePosition, DataRow p_dataRow);
			internal event RowInserted OnRowInserted;

			#endregion

			#region InsertRow event
			internal delegate void InsertRow(DataRow p_dataRow, int p_index);
			internal event InsertRow OnInsertRow;
			#endregion
			
			#region RowRemoved event

			internal delegate void RowRemoved(UpdatePosition p_updatePosition);
			internal event RowRemoved OnRowRemoved;

			#endregion

			#region DataTableCleared event
			internal delegate void DataTableCleared();
			internal event DataTableCleared OnDataTableCleared;
			#endregion

			#region UpdateFoundCountString event
			internal delegate void UpdateFoundCountString(string p_strFoundCount);
			internal event UpdateFoundCountString OnUpdateFoundCountString;

			/// <summary>
			/// Virtual so subclasses can change the text; the base version is just the count in
			/// decimal, or an empty string if conversion fails.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual string GetFoundCountString()
			{
				string foundCountString = string.Empty;

				try
				{
					foundCountString = Convert.ToString(m_totalItemsFoundCount);
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "GetFoundCountString", e);
				}
				return foundCountString;
			}

			#endregion

			#endregion

			#region Public Methods

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ClearDataTable()
			{
				try
				{
					// Listeners are unbound before the rows are cleared and rebound as the last
					// step. A null m_dataTable throws here and is only logged.
					if (OnUnbindDataTable != null) OnUnbindDataTable();
					m_dataTable.Rows.Clear();
					this.StartIndex = -1;
					EndIndex = -1;
					// Written to the field directly, so unlike Reset no found-count text is sent
					// to OnUpdateFoundCountString.
					m_totalItemsFoundCount = 0;
					if (OnDataTableCleared != null) OnDataTableCleared();
					if (OnBindDataTable != null) OnBindDataTable();
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "ClearDataTable", e);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal virtual void Reset()
			{
				try
				{
					// Unlike ClearDataTable, this checks for a null table, raises no unbind, clear
					// or rebind events, and also clears Stop.
					if (m_dataTable != null && m_dataTable.Rows != null)
						m_dataTable.Rows.Clear();

					this.StartIndex = -1;
					this.EndIndex = -1;
					this.Stop = false;
					this.TotalItemsFoundCount = 0;
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "Reset", e);
				}
			}

			#endregion

			#region Protected Methods

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual bool AddDataTableRow(object p_objResult, object p_objToAdd, int p_index)
			{
				bool returnValue = false;

				try
				{
					// The first added row opens the window at result index 0.
					if (0 > this.StartIndex)
						this.StartIndex = 0;

					// With both objects null nothing is added and false is returned.
					if (p_objResult != null || p_objToAdd != null)
					{
						DataRow dataRow = null;
						try
						{
							dataRow = this.createDataRow(p_objResult, p_objToAdd);

							// A handler on OnInsertRow replaces the default InsertRowAt entirely.
							if (OnInsertRow != null)
								OnInsertRow(dataRow, p_index);
							else
								this.InsertRowAt(p_objResult, p_objToAdd, p_index);

							if (OnRowInserted != null)
								OnRowInserted(UpdatePosition.End, dataRow);

							// EndIndex counts added rows and ignores p_index: the first add sets
							// 0, later adds go 1, 2 and so on, so twenty adds give a window of 0
							// to 19.
							if (0 > EndIndex)
								EndIndex = 0;
							else
								EndIndex += 1;

							return returnValue = true;
						}
						finally
						{
							dataRow = null;
						}
					}
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow", e);
					returnValue = false;
				}
				finally
				{
					// Clearing the parameters only affects this method's local copies.
					p_objResult = null;
					p_objToAdd = null;
				}

				return returnValue;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void UpdateDataTable(object p_dataTableUpdateEventArgs)
			{
				DataTableUpdateEventArgs dataTableUpdateEventArgs = null;
				try
				{
					dataTableUpdateEventArgs = p_dataTableUpdateEventArgs as DataTableUpdateEventArgs;

					// The enum value is the number of single-row steps: SmallChange 3, LargeChange
					// 6, VeryLargeChange 10. For example, LargeChange at End moves a window of 0
					// to 19 to 6 to 25 when those results exist.
					int loopCount = (int)dataTableUpdateEventArgs.DataTableUpdateType;
					// Scrolling is skipped while the table is not yet nearly full; with PagingSize
					// 20 it needs at least 19 rows. An argument that is not a
					// DataTableUpdateEventArgs raises a null reference, which is logged.
					if (m_dataTable.Rows.Count < (this.PagingSize - 1))
						return;

					// The loop ends at the first step that cannot move, for example at either end
					// of the results.
					for (int i = 0; i < loopCount; i++)
					{
						if (dataTableUpdateEventArgs.DataTableUpdatePosition == UpdatePosition.Start)
						{
							if (!this.TryInsertPreviousRow())
								break;
						}
						else if (UpdatePosition.End == dataTableUpdateEventArgs.DataTableUpdatePosition)
						{
							if (!this.TryInsertNextRow())
								break;
						}
					}
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "UpdateDataTable", e);
				}
				finally
				{
					p_dataTableUpdateEventArgs = null;
					dataTableUpdateEventArgs = null;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private bool TryInsertPreviousRow()
			{
				bool returnValue = false;

				try
				{
					// With StartIndex 0 or -1 nothing comes before the window, so false is
					// returned.
					if (this.StartIndex > 0)
					{
						object objResult = null;
						object objToAdd = null;

						if (TryFetchObject(this.StartIndex - 1, out objResult, out objToAdd))
						{
							// Stop is checked only after the fetch, and returning false also ends
							// the caller's loop.
							if (Stop)
								return false;

							// The last row is removed before the new first row is inserted, so the
							// row count stays the same. If removal fails, the fetched item is
							// dropped and the indices are left alone.
							if (RemoveRowAt(m_dataTable.Rows.Count - 1))
							{
								if (OnRowRemoved != null)
									OnRowRemoved(UpdatePosition.End);

								// The indices move in step with each row change, which raises
								// OnDataTableUpdated after the removal and again after the insert.
								this.EndIndex -= 1;

								DataRow dataRow = this.createDataRow(objResult, objToAdd);

								if (OnInsertRow != null)
									OnInsertRow(dataRow, 0);
								else
									this.InsertRowAt(objResult, objToAdd, 0);

								if (OnRowInserted != null)
									OnRowInserted(UpdatePosition.Start, dataRow);

								this.StartIndex -= 1;
								returnValue = true;

								dataRow = null;
							}
						}

						objResult = null;
						objToAdd = null;

					}
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "TryInsertPreviousRow", e);
				}
				return returnValue;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private bool TryInsertNextRow()
			{
				bool returnValue = false;

				try
				{
					// For example, with 25 results found and EndIndex 24, the window is already at
					// the end and false is returned.
					if (EndIndex < (m_totalItemsFoundCount - 1))
					{
						object objResult = null;
						object objToAdd = null;

						if (TryFetchObject(EndIndex + 1, out objResult, out objToAdd))
						{
							// This mirrors TryInsertPreviousRow: the first row is dropped and the
							// new row is appended.
							if (RemoveRowAt(0))
							{
								if (OnRowRemoved != null)
									OnRowRemoved(UpdatePosition.Start);

								this.StartIndex += 1;

								DataRow dataRow = this.createDataRow(objResult, objToAdd);

								// Rows.Count is taken after the removal, so this index appends the
								// row at the end.
								if (OnInsertRow != null)
									OnInsertRow(dataRow, m_dataTable.Rows.Count);
								else
									this.InsertRowAt(objResult, objToAdd, m_dataTable.Rows.Count);

								if (OnRowInserted != null)
									OnRowInserted(UpdatePosition.End, dataRow);

								this.EndIndex += 1;

								returnValue = true;

								dataRow = null;
							}
						}

						objResult = null;
						objToAdd = null;

					}
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "TryInsertNextRow", e);
				}

				return returnValue;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal MessagingItemType ConvertStringToMessagingItemType(string p_itemType)
			{
				try
				{
					// Null or empty names give NONE. The upper-cased text must match an enum
					// member name exactly, and otherwise Enum.Parse throws, which is logged before
					// NONE is returned.
					if (!string.IsNullOrEmpty(p_itemType))
					{
						p_itemType = p_itemType.ToUpper();
						return (MessagingItemType)Enum.Parse(typeof(MessagingItemType), p_itemType);
					}
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "ConvertStringToMessagingItemType", e);
				}

				return MessagingItemType.NONE;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual bool m_OnAddDataTableRow(object p_objToAdd, Dictionary<string, object> p_extraColumns, int p_index)
			{
				try
				{
					// Returns true whenever a handler is attached, whatever that handler returns,
					// and false when none is attached or it throws.
					if (OnAddDataTableRow != null)
					{
						OnAddDataTableRow(p_objToAdd, p_extraColumns, p_index);
						return true;
					}
				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "m_OnAddDataTableRow", e);
				}
				finally
				{
					p_objToAdd = null;
					p_extraColumns = null;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual void m_OnDataTableUpdateComplete()
			{
				try
				{
					// Lets subclasses signal that a batch of updates has finished, with handler
					// exceptions logged.
					if (OnDataTableUpdateComplete != null)
						OnDataTableUpdateComplete();

				}
				catch (Exception e)
				{
					SearchUserControl.LogError(CLASS_NAME, "m_OnDataTableUpdateComplete", e);
				}
			}

			#endregion

			#region Constructor

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected DataTableWithPaging()
			{
				// Repeats the field initialisers by writing the fields directly, so no events are
				// raised during construction.
				m_endIndex = -1;
				m_startIndex = -1;
				m_MAXItemPerPage = 20; // default Paging size set to 20
			}

			#endregion

			#region Inner Classes

			#region UpdatePosition Enumeration

			/// <summary>
			/// Marks which edge of the window a row was inserted at, removed from or scrolled
			/// toward.
			/// </summary>
			public enum UpdatePosition
			{
				Start,
				End
			}

			#endregion

			#region UpdateType Enumeration

			/// <summary>
			/// The numeric values are used as row counts for one scroll request.
			/// </summary>
			public enum UpdateType
			{
				SmallChange = 3,
				LargeChange = 6,
				VeryLargeChange = 10
			}

			#endregion

			#region DataTableUpdateEventArgs class

			/// <summary>
			/// Immutable pair passed as an object to UpdateDataTable: which edge to scroll toward
			/// and by how many rows.
			/// </summary>
			public class DataTableUpdateEventArgs
			{
				#region Private Members
				private UpdatePosition m_dataTableUpdatePosition;
				private UpdateType m_dataTableUpdateType;
				#endregion

				#region Properties

				public UpdatePosition DataTableUpdatePosition
				{
                    [MethodImpl(MethodImplOptions.NoInlining)]
					get
					{
						return m_dataTableUpdatePosition;
					}
				}

				public UpdateType DataTableUpdateType
				{
                    [MethodImpl(MethodImplOptions.NoInlining)]
					get
					{
						return m_dataTableUpdateType;
					}
				}
				#endregion

				#region Constructor

                [MethodImpl(MethodImplOptions.NoInlining)]
				public DataTableUpdateEventArgs(UpdatePosition p_updatePosition, UpdateType p_updateType)
				{
					m_dataTableUpdatePosition = p_updatePosition;
					m_dataTableUpdateType = p_updateType;
				}

				#endregion
			}

			#endregion

			#endregion
		}
		#endregion
	}
