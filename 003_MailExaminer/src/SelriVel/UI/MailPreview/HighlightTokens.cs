using System.Drawing;

namespace SelriVel.UI.MailPreview
{
    /// <summary>
    /// A search word to highlight in a preview, with its highlight colour.
    /// </summary>
    public class HighlightTokens
    {
        public string value;
        public Color objColor;

        public HighlightTokens(string p_strValue, Color p_objColor)
        {
            value = p_strValue;
            objColor = p_objColor;
        }
    }

    /// <summary>
    /// One piece of a preview line: its text, whether it is a hit, and the hit colour.
    /// </summary>
    public class Tokens
    {
        public string value;
        public bool IsHighlighted;
        public Color objColor;

        public Tokens(string p_strValue, bool p_blIsHighlighted, Color p_objColor)
        {
            value = p_strValue;
            IsHighlighted = p_blIsHighlighted;
            objColor = p_objColor;
        }
    }
}
