/*
 * Merges the highlight tokens stored under the empty-string key with those stored under one given
 * name into a single array, returning an empty array when the dictionary is null.
 */
using System.Collections.Generic;
using SelriVel.UI.MailPreview;

namespace SysPreviewControls.Classes
{
	internal class CommonMethods
	{
        internal HighlightTokens[] GetToken(Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> p_highlightTokens, string p_tokenName)
        {
            List<HighlightTokens> highlightTokenList = new List<HighlightTokens>();
            try
            {
                if (p_highlightTokens != null)
                {
                    // Tokens under the empty key are added first, so the result lists those shared
                    // tokens before the name's own tokens.
                    if (p_highlightTokens.ContainsKey(""))
                        highlightTokenList.AddRange(p_highlightTokens[""]);

                    // A null p_tokenName makes ContainsKey throw, and the empty catch then returns
                    // only the shared tokens already added.
                    if (p_highlightTokens.ContainsKey(p_tokenName))
                        highlightTokenList.AddRange(p_highlightTokens[p_tokenName]);
                }
            }
            catch (System.Exception) { }
            finally
            {
                p_highlightTokens = null;
                p_tokenName = null;
            }
            return highlightTokenList.ToArray();
        }
	}
}
