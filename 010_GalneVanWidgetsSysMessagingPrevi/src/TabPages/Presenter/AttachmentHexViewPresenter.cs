/*
 * Writes an attachment's bytes to a file in the preview folder and returns that file's path.
 * InitViewDetails casts the incoming object to Attachment and passes it to
 * ConvertAttachmentItemToEml. That method builds the path, writes the bytes and reports the path
 * through m_FileCreated. An object that is not an Attachment, or any write failure, is logged, and
 * the result is then null.
 */
using System;
using System.IO;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    internal class AttachmentHexViewPresenter : ViewPresenter
    {
        #region Declarations
        private string CLASS_NAME = "AttachmentHexViewPresenter";
        #endregion // Declarations
        #region Constructors
        public AttachmentHexViewPresenter()
        {
            try
            {
                // The runtime type name replaces the default, so a subclass logs under its own
                // name.
                CLASS_NAME = Convert.ToString(this.GetType().Name);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "Constructor", ex);
            }
        }
        #endregion // Constructors
        #region Public Methods
        internal override object InitViewDetails(object p_objectToView)
        {
            string strResult = null;
            var objAttachment = default(Attachment);
            string strTempFile = string.Empty;

            try
            {
                objAttachment = (Attachment) p_objectToView;
                if (objAttachment != null)
                {
                    strTempFile = ConvertAttachmentItemToEml(objAttachment);
                    strResult = strTempFile;
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "InitViewDetails", ex);
            }
            finally
            {
                p_objectToView = null;
                objAttachment = null;
                strTempFile = null;
            }

            return strResult;
        }
        #endregion // Public Methods
        #region Private Methods
        private string ConvertAttachmentItemToEml(Attachment p_objAttachment)
        {
            string strAttachmentFilePath = string.Empty;
            try
            {
                if (p_objAttachment != null)
                {
                    // GetFileName drops any directory part, so the file always lands in the
                    // preview folder. An attachment with the same name overwrites the earlier
                    // file.
                    strAttachmentFilePath = Path.Combine(MessageClass.str_AppFilePreviewPath, Path.GetFileName(p_objAttachment.FileName));
                    // When AsArray is null, nothing is written, but the path is still reported and
                    // returned.
                    if (p_objAttachment.AsArray != null)
                    {
                        File.WriteAllBytes(strAttachmentFilePath, p_objAttachment.AsArray);
                    }
                    m_FileCreated(strAttachmentFilePath);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ConvertAttachmentItemToEml", ex);
                strAttachmentFilePath = null;
            }
            finally
            {
                p_objAttachment = null;
            }

            return strAttachmentFilePath;
        }
        #endregion // Private Methods
    }
}
