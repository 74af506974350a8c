/*
 * Applies localized text to a tree of controls, choosing the action by each control's exact
 * runtime type. SetResourceToControl walks a control collection and recurses into children.
 * Toolstrip drop-down buttons and their items get text through ChangeDropDownItemText, combo boxes
 * get a data source built from the filter conjunction list, and named buttons get captions or
 * delete-filter tooltips. Strings come from the passed ClassResourceManager for
 * MessageClass.SELECTED_LANGUAGE or from ResourceFetcher, and exceptions are caught and dropped
 * without logging. GetItems and GetMenuItems flatten a menu strip into one list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SYSLocalLibrary;

namespace SelriVel.Tools.SearchUI
{
    public static class ResourceSetter
    {
        /// <summary>
        /// set resources to controls 
        /// </summary>
        /// <param name="p_objControlCollection">control collection</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetResourceToControl(ClassResourceManager m_objLocalLibrary, Control.ControlCollection p_objControlCollection)
        {
            string strResourceStringName = string.Empty, strResourceString = string.Empty;

            try
            {
                // GetType() == matches only the exact type, so a subclass of ToolStrip, ComboBox
                // or Button gets none of the type-specific handling below.
                foreach (Control ctrl in p_objControlCollection)
                {
                    if (ctrl.GetType() == typeof(MenuStrip))
                    {
                        List<ToolStripMenuItem> items = GetItems((MenuStrip)ctrl);

                        foreach (ToolStripMenuItem menuitem in items)
                        {
                            if (menuitem.Name.Equals(""))
                            {
                            }
                        }

                    }
                    else if (ctrl.GetType() == typeof(ToolStrip))
                    {
                        ToolStripItemCollection items = null;
                        foreach (ToolStripItem toolitem in ((ToolStrip)ctrl).Items)
                        {
                            // The items of every drop-down button are relabelled; only the one
                            // named Sort By also has its own caption replaced.
                            if (toolitem.GetType() == typeof(ToolStripDropDownButton))
                            {
                                ToolStripDropDownButton toolidropdown = ((ToolStripDropDownButton)(ToolStripDropDownItem)toolitem);
                                if (toolidropdown.Name.Equals("Sort By"))
                                {
                                    toolidropdown.Text = m_objLocalLibrary.GetString("COMMON_ACTION_SORTBY", MessageClass.SELECTED_LANGUAGE);
                                }

                                items = toolidropdown.DropDownItems;
                                foreach (ToolStripMenuItem item  in items)
                                {
                                    // The per-item try means one failing item skips only its own
                                    // relabelling.
                                    try
                                    {
                                        ChangeDropDownItemText(item);
                                        // One level of sub-items is relabelled as well; deeper
                                        // levels are not visited.
                                        if (item.DropDownItems != null)
                                        {
                                            foreach (ToolStripItem itemChild in item.DropDownItems)
                                            {
                                                try
                                                {
                                                    ChangeDropDownItemText(itemChild);

                                                }
                                                catch (Exception Ex) { }
                                            }
                                        }


                                    }
                                    catch (Exception ex)
                                    {
                                      
                                    }                                            
                                                                    
                                }
                                
                            }
                            if (!toolitem.Name.Equals(""))
                            {
                                if (!strResourceString.Equals(""))
                                {
                                    toolitem.Text = strResourceString;
                                }
                                else
                                {
                                    toolitem.Text = toolitem.Text;
                                }

                            }

                        }
                    }
                    else if (ctrl.GetType() == typeof(ComboBox))
                    {
                        ComboBox cb = (ComboBox)ctrl;
                        if (ctrl.Name != null)
                        {
                            List<string> conjunctionList = new List<string>();
                            try
                            {
                                // Each conjunction yields one entry at the same position, so combo
                                // index i matches m_ConjunctionList[i]. Only and, or and none map
                                // to strings; anything else adds an empty string, so [and, xor]
                                // gives [AND text, empty].
                                foreach (string conj in FiltersUserControl.m_ConjunctionList)
                                {
                                    string strConjunctionName = "SEARCHUSERCONTROL_CONJUNCTION_" + conj.ToUpper();
                                    string strConjunctionText = "";
                                    try
                                    {
                                        switch (strConjunctionName)
                                        {
                                            case "SEARCHUSERCONTROL_CONJUNCTION_AND":
                                                strConjunctionText = m_objLocalLibrary.GetString("SEARCHUSERCONTROL_CONJUNCTION_AND", MessageClass.SELECTED_LANGUAGE);
                                                break;
                                            case "SEARCHUSERCONTROL_CONJUNCTION_OR":
                                                strConjunctionText = m_objLocalLibrary.GetString("SEARCHUSERCONTROL_CONJUNCTION_OR", MessageClass.SELECTED_LANGUAGE);
                                                break;
                                            case "SEARCHUSERCONTROL_CONJUNCTION_NONE":
                                                strConjunctionText = m_objLocalLibrary.GetString("SEARCHUSERCONTROL_CONJUNCTION_NONE", MessageClass.SELECTED_LANGUAGE);
                                                break;
                                        }
                                    }
                                    catch (Exception ex) { }



                                    conjunctionList.Add(strConjunctionText);
                                }
                            }
                            catch (Exception Ex1) { }



                            // Assigning DataSource replaces the combo's items with the localized
                            // list.
                            cb.DataSource = conjunctionList;

                        }
                    }
                    else if (ctrl.GetType() == typeof(Button))
                    {
                        Button btn = (Button)ctrl;
                        if (btn.Name == "btnRemoveDuplicates")
                        {
                            btn.Text = m_objLocalLibrary.GetString("COMMON_ACTION_REMOVEDUPLICATE", MessageClass.SELECTED_LANGUAGE);

                        }
                        else if (btn.Name == "btnAddduplicates")
                        {
                            btn.Text = m_objLocalLibrary.GetString("COMMON_ACTION_ADDDUPLICATE", MessageClass.SELECTED_LANGUAGE);

                        }
                        else if (MessageClass.m_objToolTip != null && btn.Name.StartsWith("CrossBtn"))
                        {
                            MessageClass.m_objToolTip.SetToolTip(btn,  ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER"));
                        }


                    }
                    else if (!strResourceString.Equals(""))
                    {
                        ctrl.Text = strResourceString;
                    }
                    else
                    {
                        ctrl.Text = ctrl.Text;
                    }


                    // Children are processed after their parent, depth first, with the same
                    // resource manager.
                    if (ctrl.Controls.Count > 0)
                    {
                        SetResourceToControl(m_objLocalLibrary, ctrl.Controls);
                    }
                }
            }
            catch (Exception ex) { }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ChangeDropDownItemText(ToolStripItem f_objDropDownItem)
        {
            string strStringName = null;

            try
            {
                // The key is SEARCHUSERCONTROL_CRITERIA_ plus the item name, uppercased as a
                // whole, so an item named subject looks up SEARCHUSERCONTROL_CRITERIA_SUBJECT. An
                // unnamed item or an empty lookup result keeps its current text, and this lookup
                // goes through ResourceFetcher, not the passed manager.
                if (!f_objDropDownItem.Name.Equals(""))
                {
                    strStringName = "SEARCHUSERCONTROL_CRITERIA_" + f_objDropDownItem.Name;
                    strStringName = strStringName.ToUpper();
                    strStringName = ResourceFetcher.GetStringValue(strStringName);
                    if (strStringName != "")
                    {
                        f_objDropDownItem.Text = strStringName;
                    }
                }
            }
            catch (Exception Ex) { }
            finally
            {
                strStringName = null;

            }
        }    

        /// <summary>
        /// get all menu items of a menu strip
        /// </summary>
        /// <param name="menuStrip">menu strip</param>
        /// <returns>list of menu items</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<ToolStripMenuItem> GetItems(MenuStrip menuStrip)
        {
            List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();
            try
            {
                // The result is in depth-first pre-order: each top item, then everything under it,
                // then the next top item.
                foreach (ToolStripMenuItem item in menuStrip.Items)
                {
                    GetMenuItems(item, items);
                }
            }
            catch (Exception ex) { }
            return items;
        }

        /// <summary>
        /// recursive function to get all menu items
        /// </summary>
        /// <param name="item">menu item</param>
        /// <param name="items">collection to store items</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetMenuItems(ToolStripMenuItem item, List<ToolStripMenuItem> items)
        {
            try
            {
                items.Add(item);
                foreach (ToolStripItem _item in item.DropDownItems)
                {
                    // Drop-down entries that are not ToolStripMenuItem are skipped.
                    if (_item is ToolStripMenuItem)
                        GetMenuItems((ToolStripMenuItem)_item, items);
                }
            }
            catch (Exception ex) { }
        }
    }
}
