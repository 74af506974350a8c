namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// Kind of grid column added to a list view.
    /// </summary>
    public enum ColumnType
    {
        Default,
        Checkbox
    }
}
