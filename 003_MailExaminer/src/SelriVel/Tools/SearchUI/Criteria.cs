using System;
using System.Runtime.CompilerServices;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// The numbers may be used as positions within a criteria entry, so the existing order should
    /// be kept.
    /// </summary>
    internal enum enumCriteria
    {
        Name = 0,
        Type = 1,
        Display_name = 2
    }



    /// <summary>
    /// Members after SearchWord take consecutive values, so inserting a member in the middle shifts
    /// every later value.
    /// </summary>
    internal  enum ControlNames
    {
        SearchWord = 0,
        Conjunction,
        StartDate,
        EndDate,
        tabPage,
        panel,
        toolStripButton,
        btnRemoveDuplicates,
        lblFoundCount,
        btnAddduplicates,
        ddbtnSortBy

    }

    /// <summary>
    /// This enum gives the search state
    /// </summary>
    public enum enumSearchState
    {
        /// <summary>
        ///  default : no seach is active
        /// </summary>
        None = 0,

        /// <summary>
        /// UI eanbled to start search.
        /// </summary>
        Ready = 1,

        /// <summary>
        ///  Search is running
        /// </summary>
        Running = 2,

        /// <summary>
        /// Search is completed
        /// </summary>
        Completed = 3,

        /// <summary>
        /// Search is Saved
        /// </summary>
        Saved = 4
    }

    /// <summary>
    /// this enmu will help to identify the type of messaging item from the processfilters function.
    /// </summary>
    [Serializable]
    public enum MessagingItemType
    {

        /// <summary>
        /// checks items as mail from the dim itemclass prop.
        /// </summary>
        MAIL = 0,

        /// <summary>
        /// Checks items as contacts from the dim itemclass prop.
        /// </summary>
        CONTACTITEM,

        /// <summary>
        /// Attachment items
        /// </summary>
        ATTACHMENT,

        /// <summary>
        /// No filter type
        /// </summary>
        NONE
    }

    /// <summary>
    /// This enmu helps to identify the type of the filter
    /// </summary>
    [Serializable]
    public enum FilterType
    {
        /// <summary>
        /// Default filter type, gets the filters from respective filter tabs 
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Global filter criteria defined to apply the filters to search all the nodes
        /// </summary>
        Global,
    };

}
