namespace TORTEZA.SysEncodedValues
{
    /// <summary>
    /// Column names the preview list widgets give a special look.
    /// </summary>
    public enum EnumPreviewListWidget
    {
        Image
    }

    /// <summary>
    /// Names of the extended properties a column description may carry.
    /// </summary>
    public enum EnumXMLTagName
    {
        Hidden
    }
}
