/*
 * Mail-specific handling of search results. It answers the sender column for Mail objects and
 * deletes the EML file recorded on a mail once that mail has been fetched. Property lookups arrive
 * through tryGetPropertyValue; only the sender address is handled here, and every other property
 * goes to the base class. TryFetchObject lets the base class fetch the item and then removes the
 * file at the mail's m_strEMLFilePath.
 */
using System;
using TORTEZA.SysMessagingItems;

namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    internal class ProcessMailResult : ProcessResultItem
    {
        private const string CLASS_NAME = "ProcessMailResult";

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override object tryGetPropertyValue(object p_objectToInsert, string p_propertyName)
        {
            // An empty string is returned for a null or empty property name and whenever anything
            // throws.
            object objReturnValue = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(p_propertyName))
                {
                    return objReturnValue;
                }
                // Matching on the uppercased name makes the lookup case-insensitive, so
                // senderEmailAddress and SENDEREMAILADDRESS both reach GetFromValue.
                switch (p_propertyName.ToUpper())
                {

                    case "SENDEREMAILADDRESS":
                        {
                            return this.GetFromValue(p_objectToInsert);
                        }

                    default:
                        {
                            return base.tryGetPropertyValue(p_objectToInsert, p_propertyName);
                        }
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "tryGetPropertyValue", Ex);
            }
            return objReturnValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetFromValue(object p_objToAdd)
        {
            string recepient = string.Empty;
            Mail objMsg = null;
            try
            {
                // Falls back from address to display name. A non-Mail object, or a mail with
                // neither value, yields an empty string; a mail with no address but a sender name
                // set yields that name.
                if (!(p_objToAdd is Mail))
                {
                    return recepient;
                }
                objMsg = (Mail)p_objToAdd;
                if (!string.IsNullOrEmpty(objMsg.SenderEmailAddress))
                {
                    recepient = objMsg.SenderEmailAddress;                   
                }
                else if (!string.IsNullOrEmpty(objMsg.SenderName))
                {
                    recepient = objMsg.SenderName;                  
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFromValue", Ex);
            }
            finally
            {
                p_objToAdd = null;
                objMsg = null;
            }
            return recepient;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override bool TryFetchObject(int p_index, out object p_objResult, out object p_objToAdd)
        {
            Boolean returnValue = false;
            p_objResult = null;
            p_objToAdd = null;
            try
            {
                returnValue = base.TryFetchObject(p_index, out p_objResult, out p_objToAdd);
                // The file is deleted whenever a Mail comes back, whatever the base call returned,
                // so later code must not expect the EML file to be on disk after a fetch.
                if (p_objToAdd != null && p_objToAdd is Mail)
                {
                    String strFilePath = (p_objToAdd as Mail).m_strEMLFilePath;

                    if (!string.IsNullOrEmpty(strFilePath))
                    {
                        DeleteFile(strFilePath);
                    }
                    strFilePath = null;
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "TryFetchObject", Ex);
                // Any failure here reports false, even when the base call has already filled the
                // out parameters.
                returnValue = false;
            }

            return returnValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DeleteFile(String FilePath)
        {
            try
            {
                // A missing file is skipped and any delete error is dropped silently, so the fetch
                // result never depends on the file.
                if (System.IO.File.Exists(FilePath))
                {
                    System.IO.File.Delete(FilePath);
                }
            }
            catch (Exception Ex1)
            { }
        }
    }
}
