/*
 * Builds a WinForms right-click menu whose top-level items (delete, export, add to evidence, send
 * for review, add comments) appear only when the caller's flags ask for them. The constructor
 * creates the strip and its sub-items through init; a later call to SetContextMenuImage fills in
 * icons. Icons are not loaded here: each one is asked for through GetImageEvent, so a handler must
 * be subscribed before icons are set. Callers reach the built strip and items through the internal
 * fields.
 */
#region NAMESPACE
using System;
using Logger;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
#endregion

namespace MailExaminer.Classes
{
    class ContextMenuClass
    {

        #region PRIVATE VARIABLES

        private const string CLASS_NAME = "ContextMenuClass";

        private ExceptionLogger m_objLogFile = null;

        #endregion


        #region PUBLIC VARIABLE

        /// <summary>
        /// Built by init; the host attaches it to a control, and handlers are hooked onto the item
        /// fields below.
        /// </summary>
        internal ContextMenuStrip m_objContextMenu = null;

        internal ToolStripMenuItem f_deleteMenuItem = null;

        internal ToolStripMenuItem f_exportMenuItem = null;

        internal ToolStripMenuItem f_addToEvidenceMenuItem = null;

        internal ToolStripMenuItem f_sendForReview = null;

        internal ToolStripMenuItem f_forwardMenuItem = null;

        internal ToolStripMenuItem f_addComments = null;

        #endregion


        #region STATIC

        /// <summary>
        /// The handler maps a RequiredImage value to the icon to show; SetContextMenuImage raises
        /// it once per item it updates.
        /// </summary>
        internal delegate Image GetImageDelegate(RequiredImage objImageRequired);

        /// <summary>
        /// Values are explicit, so a handler may switch on them or use them as an index.
        /// </summary>
        internal enum RequiredImage
        {
            Export = 0,
            Evidence = 1,
            SendForReview = 2,
            AddComments = 3,
            Delete = 4
        }

        #endregion


        internal event GetImageDelegate GetImageEvent;

        private ComponentResourceManager resources = new ComponentResourceManager(typeof(MailExaminer.Forms.OutlookView));


        #region CONSTRUCTOR

        /// <summary>
        /// showMenuFor_SingleItem adds a "current item" choice ahead of the "selected items" choice
        /// under each menu that has sub-items.
        /// </summary>
        internal ContextMenuClass(bool showDeleteMenu, bool showExportMenu, bool showAddToEvidenceMenu, bool sendForReview, bool showAddComments, bool showMenuFor_SingleItem)
        {
            m_objLogFile = new ExceptionLogger(CLASS_NAME);

            init(showDeleteMenu, showExportMenu, showAddToEvidenceMenu, sendForReview, showAddComments, showMenuFor_SingleItem);
        }

        /// <summary>
        /// Same as the six-flag constructor, with the single-item choices always included.
        /// </summary>
        internal ContextMenuClass(bool showDeleteMenu, bool showExportMenu, bool showAddToEvidenceMenu, bool sendForReview, bool showAddComments)
        {
            m_objLogFile = new ExceptionLogger(CLASS_NAME);

            init(showDeleteMenu, showExportMenu, showAddToEvidenceMenu, sendForReview, showAddComments,true);
        }

        #endregion

        /// <summary>
        /// All five items are created whatever the flags are, so the fields are never null
        /// afterward and SetContextMenuImage can assign to any of them. Only flagged items are put
        /// in the strip.
        /// </summary>
        private void init(bool showDeleteMenu, bool showExportMenu, bool showAddToEvidenceMenu, bool sendForReview, bool showAddComments, bool showMenuFor_SingleItem)
        {
            m_objContextMenu = new ContextMenuStrip();

            f_deleteMenuItem = new ToolStripMenuItem("Delete");
            f_exportMenuItem = new ToolStripMenuItem("Export");
            f_sendForReview = new ToolStripMenuItem("Send for review");
            f_addToEvidenceMenuItem = new ToolStripMenuItem("Add to evidence list");
            f_addComments = new ToolStripMenuItem("Add comments");

            if (showDeleteMenu)
            {
                m_objContextMenu.Items.Add(f_deleteMenuItem);
                if (showMenuFor_SingleItem)
                {
                    // The parent has no image yet at this point, so these sub-items start with
                    // none; SetContextMenuImage later sets only the parent items.
                    f_deleteMenuItem.DropDownItems.Add("Delete current item",f_deleteMenuItem.Image);
                }

                f_deleteMenuItem.DropDownItems.Add("Delete selected items",f_deleteMenuItem.Image);
            }
            if (showExportMenu)
            {
                m_objContextMenu.Items.Add(f_exportMenuItem);

                if (showMenuFor_SingleItem)
                {
                    f_exportMenuItem.DropDownItems.Add("Export current item", f_exportMenuItem.Image);
                }

                f_exportMenuItem.DropDownItems.Add("Export selected items",f_exportMenuItem.Image);
            }
            if (showAddToEvidenceMenu)
            {
                m_objContextMenu.Items.Add(f_addToEvidenceMenuItem);

                if (showMenuFor_SingleItem)
                {
                    f_addToEvidenceMenuItem.DropDownItems.Add("Add current item to evidence list", f_addToEvidenceMenuItem.Image);
                }

                f_addToEvidenceMenuItem.DropDownItems.Add("Add selected items to evidence list",f_addToEvidenceMenuItem.Image);
            }
            if (sendForReview)
            {
                m_objContextMenu.Items.Add(f_sendForReview);

                if (showMenuFor_SingleItem)
                {
                    f_sendForReview.DropDownItems.Add("Via mail", f_sendForReview.Image);
                }

                f_sendForReview.DropDownItems.Add("Via shared location",f_sendForReview.Image);

                // The last sub-item is always "Via shared location", so it is hidden whether or
                // not "Via mail" was added. With showMenuFor_SingleItem false, Send for review
                // therefore shows no visible sub-items.
                f_sendForReview.DropDownItems[f_sendForReview.DropDownItems.Count - 1].Visible = false;
            }
            // Add comments is a single item with no sub-menu.
            if (showAddComments)
            {
                m_objContextMenu.Items.Add(f_addComments);
            }

        }
	
        /// <summary>
        /// Each true flag raises GetImageEvent and sets that item's icon, in the order delete,
        /// export, comments, review, evidence. Items left out of the strip still get their icons.
        /// </summary>
        internal void SetContextMenuImage(bool p_IsDelete, bool p_IsExport, bool p_IsAddComent, bool p_IsSendForReview, bool p_IsEvidence)
        {
            const string FUNCTION_NAME = "SetContextMenuImage";

            Image objImage = null;
            try
            {
                if(p_IsDelete == true)
                {
                    // With no subscriber the event is null and this throws. The error is logged,
                    // and items already handled keep their icons while the rest stay unset.
                    objImage = GetImageEvent(RequiredImage.Delete);

                    this.f_deleteMenuItem.Image = objImage;
                } 

                if(p_IsExport == true)
                {
                    objImage = GetImageEvent(RequiredImage.Export);

                    this.f_exportMenuItem.Image = objImage;
                }    

                if(p_IsAddComent == true)
                {
                    objImage = GetImageEvent(RequiredImage.AddComments);

                    this.f_addComments.Image = objImage;
                }

                if(p_IsSendForReview == true)
                {
                    objImage = GetImageEvent(RequiredImage.SendForReview);

                    this.f_sendForReview.Image = objImage;
                }

                if(p_IsEvidence == true)
                {
                    objImage = GetImageEvent(RequiredImage.Evidence);
                    
                    this.f_addToEvidenceMenuItem.Image = objImage;
                }
            }
            catch(Exception e)
            {
                // Failures are logged, not rethrown, so a missing icon never stops the caller.
                m_objLogFile.LogError(CLASS_NAME,FUNCTION_NAME,e);
            }
            finally
            {
                objImage = null;
            }
        }
    }
}
