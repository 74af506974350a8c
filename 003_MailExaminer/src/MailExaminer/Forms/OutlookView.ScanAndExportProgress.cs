/*
 * Handles callbacks from the business-logic object during mailbox scanning and export, and turns
 * them into changes to the form's tree views, scan progress bar, status label and export progress
 * dialog. Most handlers pass their work through Invoke, which runs a delegate on the thread that
 * owns the form's handle and waits for it to finish. MailboxFound builds one mailbox node for each
 * of the folder, search and contact trees and stores them in fields. FolderFound then passes those
 * stored nodes to addNodeToTreeView along with each new folder node, so a mailbox must be reported
 * before its folders. The owner-draw handler renders a trailing "(n)" count in bold blue. The
 * export-complete path closes the progress dialog, shows the summary and report, and clears the
 * report table.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Logger;
using MailExaminer.Classes;
using MailExaminer.Properties;
using MailExaminer.UserControls;
using GalneVan.Tools.SysForm;
using GalneVan.Tools.SysTreeView;
using SYSLocalLibrary;
using PrinoVex.Gadgets;

namespace MailExaminer.Forms
{
	public partial class OutlookView : SysForm
	{
		/// <summary>
		/// Export-status event handler. Invoke blocks until SetExportStatus has run on the form's
		/// thread, so the progress dialog is only touched there. Failures, such as a disposed form,
		/// are logged and not rethrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_eExportStatus(WriterExportInfo p_objWriterExpInfo)
		{
			try
			{
				base.Invoke(new OutlookView.ExportStatus(this.SetExportStatus), new object[]
				{
					p_objWriterExpInfo
				});
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_eExportStatus", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetExportStatus(WriterExportInfo p_objWriterExpInfo)
		{
			try
			{
				// The progress dialog may not exist; in that case the status update is silently
				// skipped.
				if (this.m_objBusinessLogic.m_objExpPrg != null)
				{
					this.m_objBusinessLogic.m_objExpPrg.SetExpStatus(p_objWriterExpInfo);
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "SetExportStatus", ex);
			}
		}

		/// <summary>
		/// Returns the node's bounds widened on the right by the measured width of the count text
		/// plus 6 pixels. The left edge stays in place. Example: X=40, Width=100, measured count 24
		/// gives 30. Offset by 15 gives X=55, then Inflate by 15 on each side gives X=40,
		/// Width=130.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Rectangle NodeBounds(TreeNode node)
		{
			Rectangle result = default(Rectangle);
			try
			{
				BusinessLogic.TagValue tagValue = null;
				BusinessLogic.NodeDetails nodeDetails = null;
				// nodeDetails is only set when Tag is a TagValue wrapping a NodeDetails. A null
				// node fails at node.Bounds, ends in the catch, and the default empty rectangle is
				// returned.
				if (node != null && node.Tag != null)
				{
					tagValue = (BusinessLogic.TagValue)node.Tag;
					if (tagValue.Tag != null)
					{
						nodeDetails = (BusinessLogic.NodeDetails)tagValue.Tag;
					}
				}
				result = node.Bounds;
				if (node.Tag != null)
				{
					// A Graphics object is created for each call only to measure the count string
					// in m_tagFont, and is disposed right after.
					Graphics graphics = this.trvFolder.CreateGraphics();
					int expNodeCountWidth = (int)graphics.MeasureString(nodeDetails.m_strCnt, this.m_tagFont).Width + 6;
					result.Offset(expNodeCountWidth / 2, 0);
					result = Rectangle.Inflate(result, expNodeCountWidth / 2, 0);
					graphics.Dispose();
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "NodeBounds", ex);
			}
			return result;
		}

		/// <summary>
		/// Owner-draw handler for the folder tree. When a node's text ends in whitespace plus a
		/// parenthesised number and the count is enabled, the part before the last space is drawn
		/// in the tree's fore colour. The last word is then drawn in bold blue right after it.
		/// Other nodes are drawn as plain text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void trvFolder_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			bool isSearch = true;
			bool isShow = false;
			// Matches text such as "Sent Items (5)". Splitting on spaces gives
			// ["Sent","Items","(5)"], so digit is "(5)" and text is "Sent Items". Xoffset is the
			// drawn width of "Sent Items".
			string numbers = "^.*\\s+\\(\\d+\\)$";
			SolidBrush solidBrushBlue = new SolidBrush(Color.Blue);
			SolidBrush solidBrushBlack = new SolidBrush(e.Node.TreeView.ForeColor);
			try
			{
				// A node whose bounds start at 0,0 is not drawn at all by this handler.
				if (e.Node.Bounds.X == 0 && e.Node.Bounds.Top == 0)
				{
					isSearch = false;
				}
				else if (e.Node.Tag != null)
				{
					// The Tag may be a bare NodeDetails, in which case the count is always shown.
					// It may also be a TagValue wrapping NodeDetails, whose isCountShown flag
					// decides. Any other Tag type fails the cast and ends in the outer catch with
					// nothing drawn.
					if (e.Node.Tag.GetType().Name.ToUpper() == "NODEDETAILS")
					{
						isShow = true;
					}
					else if (((BusinessLogic.TagValue)e.Node.Tag).Tag != null && ((BusinessLogic.NodeDetails)((BusinessLogic.TagValue)e.Node.Tag).Tag) != null)
					{
						isShow = ((BusinessLogic.NodeDetails)((BusinessLogic.TagValue)e.Node.Tag).Tag).isCountShown;
					}
				}
				if (isSearch)
				{
					if (Regex.IsMatch(e.Node.Text, numbers, RegexOptions.Compiled) && isShow)
					{
						string[] lst = e.Node.Text.Split(new char[]
						{
							' '
						});
						string digit = string.Empty;
						string text = string.Empty;
						float Xoffset = 0f;
						// Guards against text with no space, where there would be no separate
						// count word to split off.
						if (lst.Length > 1)
						{
							digit = lst[lst.Length - 1];
							text = string.Join(" ", lst, 0, lst.Length - 1);
							Xoffset = e.Graphics.MeasureString(text, e.Node.TreeView.Font).Width;
							try
							{
								e.Graphics.DrawString(text, e.Node.TreeView.Font, solidBrushBlack, (float)e.Node.Bounds.X, (float)e.Node.Bounds.Top);
								using (Font bolded = new Font(e.Node.TreeView.Font, FontStyle.Bold))
								{
									e.Graphics.DrawString(digit, bolded, solidBrushBlue, e.Bounds.Left + Xoffset, (float)e.Node.Bounds.Top);
								}
							}
							catch (Exception ex)
							{
								m_objLogFile.LogError("OutlookView", "trvFolder_DrawNode", ex);
							}
						}
					}
					else
					{
						// Reached both for text without a count and for counted text whose details
						// disable the count, so the count then shows in normal colour.
						e.Graphics.DrawString(e.Node.Text, e.Node.TreeView.Font, solidBrushBlack, (float)e.Node.Bounds.X, (float)e.Node.Bounds.Top);
					}
				}
			}
			catch (Exception ex2)
			{
				m_objLogFile.LogError("OutlookView", "trvFolder_DrawNode", ex2);
			}
			finally
			{
				// Both brushes are created before the try block, so every path, including the
				// catch, releases them here.
				solidBrushBlue.Dispose();
				solidBrushBlack.Dispose();
			}
		}

		/// <summary>
		/// Export-complete event handler. Invoke waits until ExportCompleted has run on the form's
		/// thread.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_eExportComplete(WriterExportInfo p_objWriterExpInfo)
		{
			try
			{
				base.Invoke(new OutlookView.ExportComplete(this.ExportCompleted), new object[]
				{
					p_objWriterExpInfo
				});
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_eExportComplete", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExportCompleted(WriterExportInfo p_objWriterExpInfo)
		{
			try
			{
				// In send-for-review exports everything below is skipped: the progress dialog
				// stays open, no alert appears, the export button stays disabled and the report
				// rows are kept.
				if (MessageClass.m_bIsExportViaSendForReview)
				{
					return;
				}
				// The dialog is closed and disposed, but the field still holds the disposed
				// instance.
				if (this.m_objBusinessLogic.m_objExpPrg != null)
				{
					this.m_objBusinessLogic.m_objExpPrg.Close();
					this.m_objBusinessLogic.m_objExpPrg.Dispose();
				}
				// The completion message is followed directly by the success count.
				Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_EXPORT_COMPLETION + p_objWriterExpInfo.SuccessExpCnt, Choice.Ok, IconType.Info);
				this.toolStripBtn_Export.Enabled = true;
				MessageClass.ExportFlag = false;

				// TotalExportCnt is unsigned, so the report only opens when at least one item was
				// attempted. ShowDialog is modal, so the rows are cleared only after the user
				// closes the report.
				if (p_objWriterExpInfo.TotalExportCnt != 0u)
				{
					ExportReport exportReport = new ExportReport(this.m_objBusinessLogic.m_objExportReportDt, p_objWriterExpInfo.TotalExportCnt.ToString(),
						p_objWriterExpInfo.SuccessExpCnt.ToString(), p_objWriterExpInfo.FailedExpCnt.ToString(), this.m_objSYSLocal, this.m_font, this.m_objBusinessLogic);
					exportReport.ShowDialog();
				}
				this.m_objBusinessLogic.m_objExportReportDt.Rows.Clear();
				// The extension check is an exact, case-sensitive string match. A ".CSV" preview
				// path therefore skips the process kill and the replay of the attachment grid's
				// stored cell click.
				string extension = Path.GetExtension(this.m_objBusinessLogic.m_strExportExcelPreviewPath);
				if (extension == ".csv" || extension == ".xlsx" || extension == ".xls")
				{
					this.m_objBusinessLogic.KillProcessByName("EXCEL");
					this.m_objAttachmentList.dataGridView_AttachmentsItems_CellClick(this.m_objAttachmentList.m_objCellClick, this.m_objAttachmentList.m_objCellEvent);
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "ExportComplete", ex);
			}
		}

		/// <summary>
		/// Has no try block, so when no node is selected the null reference exception reaches the
		/// caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private object m_objBusinessLogic_GetSelectedTag()
		{
			return this.trvFolder.SelectedNode.Tag;
		}

		/// <summary>
		/// Export progress reuses the scan progress bar and label through the same path as scan
		/// percentages, including the Advance-scan scaling.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_UpdateExpPercent(int p_Percentage)
		{
			try
			{
				base.Invoke(new OutlookView.UpdateScanPercentage(this.SetScanProgressBarValue), new object[]
				{
					this.toolStripProgressBar_Scan,
					this.toolStripStatus_Scan,
					p_Percentage
				});
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_UpdateExpPercent", ex);
			}
		}

		/// <summary>
		/// Walks the control collection recursively and gives every control and descendant a new
		/// Segoe UI 8.75 regular font. The inner catch swallows a failure on one control so the
		/// rest are still processed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void setDefaultControlFontOnFormLoad(Control.ControlCollection p_objControls)
		{
			try
			{
				if (p_objControls != null)
				{
					foreach (Control ctrl in p_objControls)
					{
						try
						{
							ctrl.Font = new Font("Segoe UI", 8.75f, FontStyle.Regular);
							if (ctrl.Controls.Count > 0)
							{
								this.setDefaultControlFontOnFormLoad(ctrl.Controls);
							}
						}
						catch (Exception)
						{
						}
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "setControlFont", ex);
			}
		}

		/// <summary>
		/// Calls UpdateNode directly on the owning thread; from any other thread it goes through a
		/// blocking Invoke.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_UpdateNode(TreeNode p_treeNode, string NewText, BusinessLogic.TagValue objTagValue)
		{
			try
			{
				if (this.InvokeRequired)
				{
					base.Invoke(new OutlookView.UpdateTreeNode(this.UpdateNode), new object[]
					{
						p_treeNode,
						NewText,
						objTagValue
					});
				}
				else
				{
					this.UpdateNode(p_treeNode, NewText, objTagValue);
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_UpdateNode", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateNode(TreeNode p_treeNode, string NewText, BusinessLogic.TagValue objTagValue)
		{
			try
			{
				// The tag is replaced before the forced repaint, so the owner-draw handler reads
				// the new details when it decides whether to bold the count.
				p_treeNode.Tag = objTagValue;
				p_treeNode.Text = NewText;
				p_treeNode.TreeView.Update();
				p_treeNode.TreeView.Refresh();
				// DoEvents lets pending paint and input messages run before control returns to the
				// caller.
				Application.DoEvents();
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "UpdateNode", ex);
			}
		}

		/// <summary>
		/// Runs on the caller's thread without marshalling. An empty path throws into its own
		/// catch, so the error is only logged and DoEvents is skipped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_UpdateMailCount(string p_strTreeNodePath)
		{
			try
			{
				if (!string.IsNullOrEmpty(p_strTreeNodePath))
				{
					TreeNode objTargetTreeNode = this.m_objBusinessLogic.FindTreeNodeByPath(this.trvFolder, p_strTreeNodePath, true);
					this.m_objBusinessLogic.UpdateTreeNodeMailsCount(objTargetTreeNode, true);
				}
				else
				{
					throw new Exception("TreeNodePath is null.");
				}
				Application.DoEvents();
			}
			catch (Exception ex3)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_UpdateMailCount", ex3);
			}
		}

		/// <summary>
		/// Folder-found handler. It caches the folder by ID and builds a folder-tree node. For
		/// contact folders it also builds a contact-tree node, and it always builds a search-tree
		/// node. It passes each node to addNodeToTreeView with the matching mailbox node that
		/// MailboxFound stored. Null input does nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_FolderFound(object p_obj)
		{
			try
			{
				if (p_obj != null)
				{
					Folder objFolder = (Folder)p_obj;
					string folderPath = objFolder.m_folderPath;
					folderPath = folderPath.TrimStart(new char[]
					{
						'\\'
					});
					// Caches the folder object under its folder ID.
					this.m_objBusinessLogic.CacheFolderIDAndFolderPath(objFolder.m_objFolderID, objFolder);
					BusinessLogic.NodeDetails objTreeNodeDetails = new BusinessLogic.NodeDetails();
					objTreeNodeDetails.Tag = objFolder;
					objTreeNodeDetails.FilePath = MessageClass.str_SelectedFilePath;
					FolderID objFolderID = objFolder.m_objFolderID;
					MailboxID objMailboxID = objFolderID.m_objMailboxId;
					// The unique folder ID becomes the Name of the folder and search nodes and is
					// the value recorded for Advance scans.
					string folderID = objFolderID.GetUniqueFolderID();
					int strthreadImg = this.m_objBusinessLogic.GetImageIndex(objFolder, true);
					BusinessLogic.NodeDetails objNodeDetails = new BusinessLogic.NodeDetails();
					objNodeDetails.FilePath = MessageClass.str_SelectedFilePath;
					objNodeDetails.Tag = objFolder;
					TreeNode objTrvFolderNode = new TreeNode();
					TreeNode objTrvSearchFolderNode = new TreeNode();
					TreeNode objContactsTreeNode = new TreeNode();
					objTrvFolderNode.Name = folderID;
					objTrvFolderNode.Text = objFolder.m_strFolderName;
					// Standard scans show the plain name. Every other scan type appends "
					// (Processing...)" and sets isProcessingShown.
					if (MessageClass.objSelectedScanType == MessageClass.ScanType.Standard)
					{
						objTrvFolderNode.Text = objFolder.m_strFolderName;
						objNodeDetails.isProcessingShown = false;
					}
					else
					{
						objTrvFolderNode.Text = objFolder.m_strFolderName + " (Processing...)";
						objNodeDetails.isProcessingShown = true;
					}
					BusinessLogic.TagValue tagValue = new BusinessLogic.TagValue();
					tagValue.Tag = objNodeDetails;
					objTrvFolderNode.Tag = tagValue;
					objTrvFolderNode.ImageIndex = strthreadImg;
					// The folder tree always uses image 10 when selected, unlike the search and
					// contact nodes.
					objTrvFolderNode.SelectedImageIndex = 10;
					this.m_objBusinessLogic.addNodeToTreeView(this.trvFolder, this.m_objMailBoxNode, objMailboxID.m_strMailboxID, objFolderID.m_strFolderID, objFolder.m_parentFolderID, objTrvFolderNode, Path.GetFileName(MessageClass.str_SelectedFilePath), OutlookView.TreeViewType.Mails);
					// The search node's image comes from GetImageIndex with the deserialization
					// flag. Its colour is MidnightBlue during deserialization and gray text
					// otherwise, and it starts checked.
					if (MessageClass.IsDeserializationInProgress)
					{
						strthreadImg = this.m_objBusinessLogic.GetImageIndex(objFolder, true);
					}
					else
					{
						strthreadImg = this.m_objBusinessLogic.GetImageIndex(objFolder, false);
					}
					// A separate TagValue wraps the same NodeDetails object as the folder node, so
					// later changes to those details are seen through both nodes. The contact node
					// instead shares the folder node's TagValue itself.
					BusinessLogic.TagValue tagVal = new BusinessLogic.TagValue();
					tagVal.Tag = objNodeDetails;
					objTrvSearchFolderNode.Tag = tagVal;
					objTrvSearchFolderNode.Name = folderID;
					objTrvSearchFolderNode.ForeColor = (!MessageClass.IsDeserializationInProgress) ? SystemColors.GrayText : Color.MidnightBlue;
					objTrvSearchFolderNode.Text = objFolder.m_strFolderName;
					objTrvSearchFolderNode.ImageIndex = strthreadImg;
					objTrvSearchFolderNode.SelectedImageIndex = strthreadImg;
					objTrvSearchFolderNode.Checked = true;
					if (objFolder.m_FolderType == FolderType.ContactFolder)
					{
						objContactsTreeNode.Text = objFolder.m_strFolderName;
						objContactsTreeNode.Tag = tagValue;
						objContactsTreeNode.ForeColor = SystemColors.GrayText;
						if (MessageClass.IsDeserializationInProgress)
						{
							strthreadImg = this.m_objBusinessLogic.GetImageIndex(objFolder, true);
							objContactsTreeNode.ForeColor = this.trv_Contact.ForeColor;
						}
						else
							strthreadImg = this.m_objBusinessLogic.GetImageIndex(objFolder, false);
						objContactsTreeNode.ImageIndex = strthreadImg;
						objContactsTreeNode.SelectedImageIndex = strthreadImg;
						// Advance scans override the contact node with the tree's normal fore
						// colour and image 13.
						if (MessageClass.objSelectedScanType == MessageClass.ScanType.Advance)
						{
							objContactsTreeNode.ForeColor = this.trv_Contact.ForeColor;
							objContactsTreeNode.ImageIndex = 13;
							objContactsTreeNode.SelectedImageIndex = 13;
						}
						this.m_objBusinessLogic.addNodeToTreeView(this.trv_Contact, this.m_objContactMailBoxNode, objMailboxID.m_strMailboxID, objFolderID.m_strFolderID, objFolder.m_parentFolderID, objContactsTreeNode, Path.GetFileName(MessageClass.str_SelectedFilePath), OutlookView.TreeViewType.Contacts);
					}
					// All four trees are expanded before the search node is added below, so that
					// node is attached after this expansion pass.
					this.m_objBusinessLogic.ExpandAllTreeNodes(this.trv_Search);
					this.m_objBusinessLogic.ExpandAllTreeNodes(this.trv_Contact);
					this.m_objBusinessLogic.ExpandAllTreeNodes(this.trvEvidence);
					this.m_objBusinessLogic.ExpandAllTreeNodes(this.trvFolder);
					// Each folder ID is recorded once for Advance scans. The Contains check
					// prevents duplicates, and nothing is recorded when the list is null.
					if (MessageClass.objSelectedScanType == MessageClass.ScanType.Advance && this.AllFolderIDsOfAdvanceScan != null && !this.AllFolderIDsOfAdvanceScan.Contains(folderID))
					{
						this.AllFolderIDsOfAdvanceScan.Add(folderID);
					}
					this.m_objBusinessLogic.addNodeToTreeView(this.trv_Search, this.m_objSearchMailBoxNode, objMailboxID.m_strMailboxID, objFolderID.m_strFolderID, objFolder.m_parentFolderID, objTrvSearchFolderNode, Path.GetFileName(MessageClass.str_SelectedFilePath), OutlookView.TreeViewType.Mails);
					Application.DoEvents();
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_FolderFound", ex);
			}
		}

		/// <summary>
		/// Mailbox-found handler. It builds three mailbox nodes with the same text, unique-ID Name,
		/// image and shared TagValue, one each for the folder, search and contact trees. They are
		/// stored in fields so FolderFound can use them. Each is added under its root, then the
		/// case, root and mailbox nodes are expanded through Invoke.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_MailboxFound(object p_obj)
		{
			try
			{
				if (p_obj != null)
				{
					Mailbox objMailbox = (Mailbox)p_obj;
					string mailboxname = objMailbox.m_strMailboxName;
					// The mailbox image index depends on the category of the selected file type.
					int mailBoxImgIndex = this.m_objBusinessLogic.GetCategoryIconImageIndex(MessageClass.str_SelectedFileType);
					string key = objMailbox.m_objMailboxID.GetUniqueID();
					BusinessLogic.NodeDetails objMailBoxNodeDetails = new BusinessLogic.NodeDetails();
					objMailBoxNodeDetails.Tag = objMailbox;
					objMailBoxNodeDetails.FilePath = MessageClass.str_SelectedFilePath;
					this.m_objMailBoxNode = new TreeNode();
					BusinessLogic.TagValue objTagValue = new BusinessLogic.TagValue();
					objTagValue.Tag = objMailBoxNodeDetails;
					this.m_objMailBoxNode.Tag = objTagValue;
					this.m_objMailBoxNode.Text = mailboxname;
					this.m_objMailBoxNode.Name = key;
					this.m_objMailBoxNode.ImageIndex = mailBoxImgIndex;
					this.m_objMailBoxNode.SelectedImageIndex = mailBoxImgIndex;
					// AddNodeToTreeView marshals itself and waits, so the node is attached before
					// the following expand calls run.
					this.AddNodeToTreeView(this.m_RootNode, this.m_objMailBoxNode);
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objCaseNode
					});
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_RootNode
					});
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objMailBoxNode
					});
					this.m_objSearchMailBoxNode = new TreeNode();
					this.m_objSearchMailBoxNode.Tag = objTagValue;
					this.m_objSearchMailBoxNode.Text = mailboxname;
					this.m_objSearchMailBoxNode.Name = key;
					this.m_objSearchMailBoxNode.ImageIndex = mailBoxImgIndex;
					this.m_objSearchMailBoxNode.SelectedImageIndex = mailBoxImgIndex;
					this.m_objSearchMailBoxNode.Checked = true;
					this.AddNodeToTreeView(this.m_objSearchRootNode, this.m_objSearchMailBoxNode);
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objSearchCaseNode
					});
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objSearchRootNode
					});
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objSearchMailBoxNode
					});
					this.m_objContactMailBoxNode = new TreeNode();
					this.m_objContactMailBoxNode.Tag = objTagValue;
					this.m_objContactMailBoxNode.Text = mailboxname;
					this.m_objContactMailBoxNode.Name = key;
					this.m_objContactMailBoxNode.ImageIndex = mailBoxImgIndex;
					this.m_objContactMailBoxNode.SelectedImageIndex = mailBoxImgIndex;
					this.AddNodeToTreeView(this.m_objContactRootNode, this.m_objContactMailBoxNode);
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objContactCaseNode
					});
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objContactRootNode
					});
					base.Invoke(new OutlookView.ExpandTreeNode(this.ExpandNode), new object[]
					{
						this.m_objContactMailBoxNode
					});
					Application.DoEvents();
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_MailboxFound", ex);
			}
		}

		/// <summary>
		/// Target of the ExpandTreeNode delegate; it expands the node on the thread that runs it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExpandNode(TreeNode p_TreeNode)
		{
			try
			{
				p_TreeNode.Expand();
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "ExpandNode", ex);
			}
		}

		/// <summary>
		/// When called off the owning thread, it re-invokes itself through a blocking Invoke and
		/// then adds the node on the owning thread.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddNodeToTreeView(TreeNode parentNode, TreeNode childNode)
		{
			try
			{
				if (this.InvokeRequired)
				{
					base.Invoke(new OutlookView.AddNode(this.AddNodeToTreeView), new object[]
					{
						parentNode,
						childNode
					});
				}
				else
				{
					parentNode.Nodes.Add(childNode);
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "AddNodeToTreeView", ex);
			}
		}

		/// <summary>
		/// Scan-progress event handler; it passes the scan bar, status label and percentage to
		/// SetScanProgressBarValue on the form's thread.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_UpdatePercentage(int p_Percentage)
		{
			try
			{
				base.Invoke(new OutlookView.UpdateScanPercentage(this.SetScanProgressBarValue), new object[]
				{
					this.toolStripProgressBar_Scan,
					this.toolStripStatus_Scan,
					p_Percentage
				});
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_UpdatePercentage", ex);
			}
		}

		/// <summary>
		/// Scales the value to 80 percent with integer arithmetic, multiplying before dividing to
		/// keep precision. 100 becomes 80, and 57 becomes 5700/100 = 45 after truncation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetPercentageWRT80(ref int pPercentage)
		{
			try
			{
				pPercentage = pPercentage * 80 / 100;
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "GetPercentageWRT80", ex);
			}
		}

		/// <summary>
		/// Advance scans scale the input first. The bar is only written while its value is below
		/// 100, so once it reaches 100 further values are ignored and the completed text is shown.
		/// Otherwise the label reads "&lt;value&gt;% " plus the localised status. For example, 50
		/// in an Advance scan becomes 40 and shows "40% ...". Since 100 becomes 80 in an Advance
		/// scan, this path alone shows the percentage text, not the completed one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetScanProgressBarValue(ProgressBar p_objProgressBar, Label toolStripStatus_Scan, int p_Percentage)
		{
			try
			{
				if (MessageClass.objSelectedScanType == MessageClass.ScanType.Advance)
				{
					this.GetPercentageWRT80(ref p_Percentage);
				}
				if (p_objProgressBar.Value < 100)
				{
					// A value outside the bar's range makes the setter throw; the error ends in
					// the catch and is logged.
					p_objProgressBar.Value = p_Percentage;
				}
				if (p_objProgressBar.Value == 100)
				{
					if (this.m_objSYSLocal != null)
					{
						toolStripStatus_Scan.Text = this.m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_SCANSTATUSCOMPLETED", MessageClass.str_SelectedLanguage);
					}
				}
				else if (this.m_objSYSLocal != null)
				{
					toolStripStatus_Scan.Text = string.Concat(new object[]
					{
						p_objProgressBar.Value,
						"% ",
						this.m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_SCANSTATUS", MessageClass.str_SelectedLanguage)
					});
				}
				Application.DoEvents();
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "SetScanProgressBarValue", ex);
			}
		}

		/// <summary>
		/// Repaints the grid and pumps pending messages so the repaint shows at once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateGrid(DataGridView p_objDataGridView)
		{
			try
			{
				p_objDataGridView.Refresh();
				Application.DoEvents();
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "UpdateGrid", ex);
			}
		}

		/// <summary>
		/// The ref parameter is only read: the node is boxed into the Invoke argument array, and
		/// nothing is written back to it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void m_objBusinessLogic_updateAttachmentCount(ref TreeNode p_TreeNode, string NewText)
		{
			try
			{
				base.Invoke(new OutlookView.UpdateAttachmentCategoryCount(this.UpdateAttchmentCount), new object[]
				{
					p_TreeNode,
					NewText
				});
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "m_objBusinessLogic_updateAttachmentCount", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateAttchmentCount(TreeNode p_TreeNode, string p_NewText)
		{
			try
			{
				// The node font is reset to the tree's font before the new text is applied, then
				// the tree is repainted at once.
				p_TreeNode.NodeFont = this.treeView_Attachments.Font;
				p_TreeNode.Text = p_NewText;
				this.treeView_Attachments.Update();
				this.treeView_Attachments.Refresh();
				Application.DoEvents();
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("OutlookView", "UpdateAttchmentCount", ex);
			}
		}
	}
}
