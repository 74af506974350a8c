using System;
using System.Drawing;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using SysPreviewControls.Classes;

namespace SysPreviewControls.UserControls.Task
{
    public partial class DetailCalendarView : GalneVan.Tools.SysMVPCommon.MVPUserControlView
    {
        #region Variables

        /// <summary>
        /// Variable to store Class Name
        /// </summary>
        private const string CLASS_NAME = "DetailCalendarView";

        /// <summary>
        /// Variable to store object reference of Exception Logger class
        /// </summary>
        private Logger.ExceptionLogger m_objLogFile = null;

        /// <summary>
        /// Variable to store object reference of ToolTip class
        /// </summary>
        private ToolTip m_ToolTip = null;

        /// <summary>
        /// Variable to store object reference of Attachment presenter
        /// </summary>
        private AttachmentPresenter m_objAttachmentPresenter = null;
        #endregion

        #region Events

        /// <summary>
        /// Event to Get Attachment data from presenter
        /// </summary>
        public event GetSelectedAttachmentData EventGetSelectedAttachmentData;

        /// <summary>
        /// Delegate Method to Get Attachment data from presenter
        /// </summary>
        /// <param name="SelectedAttachmentID"></param>
        /// <returns></returns>
        public delegate byte[] GetSelectedAttachmentData(object SelectedAttachmentID);

        /// <summary>
        /// Event to Get Recurrence string from presenter
        /// </summary>
        public event GetRecurrence EventGetRecurrenceData;

        /// <summary>
        /// Delegate Method to Get Recurrence string from presenter
        /// </summary>
        /// <returns></returns>
        public delegate string GetRecurrence();
        #endregion

        #region Private Methods

        /// <summary>
        /// Method to Get Selected Attachments
        /// </summary>
        /// <param name="SelectedAttachmentID">SelectedAttachmentID</param>
        /// <returns>Array of bytes</returns>
        private byte[] m_objAttachmentPresenter_EventGetSelectedAttachmentData(object SelectedAttachmentID)
        {
            byte[] ReturnValue = null;
            try
            {
                if (EventGetSelectedAttachmentData != null)
                {
                    // The result is null when no handler is attached or when the handler throws,
                    // since the exception is logged here.
                    ReturnValue = EventGetSelectedAttachmentData(SelectedAttachmentID);
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objAttachmentPresenter_EventGetSelectedAttachmentData", exception);
            }
            return ReturnValue;
        }

        /// <summary>
        /// Load handler for Detail Calendar View
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void DetailCalendarView_Load(System.Object sender, System.EventArgs e)
        {
            try
            {
                //To make label adjusts itself according to width of the container
               lblSeperator1.Width =pnlSeperator2.Width  - 12;
               lblSeperator2.Width =pnlSeperator2.Width  - 12;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "DetailCalendarView_Load", exception);
            }
        }

        /// <summary>
        /// Resize handler for Detail Calendar View
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void DetailCalendarView_Resize(object sender, EventArgs e)
        {
            try
            {
                //To make label adjusts itself according to width of the container
                lblSeperator1.Width = pnlSeperator2.Width - 12;
                lblSeperator2.Width = pnlSeperator2.Width - 12;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "DetailCalendarView_Resize", exception);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// constructor
        /// </summary>
        public DetailCalendarView()
        {
            // The logger is created before anything else, so exceptions logged by later steps have
            // a logger to write to.
            m_objLogFile = new Logger.ExceptionLogger(Constants.PROJECT_NAME);
            InitializeComponent();
            this.Load += new EventHandler(DetailCalendarView_Load);
            this.Resize += new EventHandler(DetailCalendarView_Resize);
            m_ToolTip = new ToolTip();

            //fill time in comboboxes
            FillTimeComboBox(comboBox_StartTime);
            FillTimeComboBox(comboBox_EndTime);
             
            //create object of attachment presenter and add handler for event EventGetSelectedAttachmentData
            m_objAttachmentPresenter = new AttachmentPresenter();
            // Attachment data requests from the presenter are passed on to this view's own event,
            // so the owner of the view answers them.
            m_objAttachmentPresenter.EventGetSelectedAttachmentData += new AttachmentPresenter.GetAttachmentData(m_objAttachmentPresenter_EventGetSelectedAttachmentData);
            toolStrip_Attachments.BackColor = Color.FromArgb(227, 239, 255);
        }

        /// <summary>
        /// Assigns values from calendar item to controls
        /// </summary>
        /// <param name="p_objAppointmentItem">AppointmentItem</param>
        public void AssignValues(object p_objAppointmentItem)
        {
            AppointmentItem objAppointmentItem = null;
            string strRecurrence = null;

            try
            {
                // A null item is only logged. The controls keep the previous item's values.
                if (p_objAppointmentItem == null)
                {
                    m_objLogFile.LogError(CLASS_NAME, "AssignValues", "Appointment Item object is null.");
                    return;
                }

                // The type is matched by its full name, ignoring case. Anything else, including a
                // derived type, is logged and ignored.
                if (p_objAppointmentItem.GetType().ToString().ToLower() == Classes.MessageClass.CalendarItemNameSpace.ToLower())
                {
                    objAppointmentItem = (AppointmentItem)p_objAppointmentItem;
                    
                    //fill subject in subject text box
                    textBox_Subject.Text = objAppointmentItem.Subject.Trim();
                    
                    //fill location in location combo box
                    if (!string.IsNullOrEmpty(objAppointmentItem.Location))
                    {
                        // Locations are added without clearing the list, so ClearValues must run
                        // between items. Otherwise index 0 still shows the earlier location.
                        comboBox_Location.Items.Add(objAppointmentItem.Location);
                        comboBox_Location.SelectedIndex = 0;
                    }
                    
                    //fill start date and time
                    if (objAppointmentItem.Start != DateTime.MinValue)
                    {
                        dateTimePicker_StartDate.Value = objAppointmentItem.Start;
                        SetTimeToComboBox(objAppointmentItem.Start, comboBox_StartTime);
                    }
                    
                    //fill end date and time
                    if (objAppointmentItem.End != DateTime.MinValue)
                    {
                        dateTimePicker_EndDate.Value = objAppointmentItem.End;
                        SetTimeToComboBox(objAppointmentItem.End, comboBox_EndTime);
                    }
                    
                    //check the AllDayEvent check box if necessaey
                    checkBox_AllDayEvent.Checked = objAppointmentItem.AllDayEvent;

                    //call presenter Method to fill Recurrence string in recurrence text box
                    if (objAppointmentItem.IsRecurring == true && EventGetRecurrenceData != null)
                    {
                        strRecurrence = EventGetRecurrenceData();
                        if (!string.IsNullOrEmpty(strRecurrence))
                        {
                            textBox_Recurrence.Text = strRecurrence;
                        }
                    }

                    //show text of the message in body
                    if (!string.IsNullOrEmpty(objAppointmentItem.Body))
                    {
                        richTextBox_msg.Text = objAppointmentItem.Body;
                    }
                    else if (!string.IsNullOrEmpty(objAppointmentItem.RTFBody))
                    {
                        richTextBox_msg.Rtf = objAppointmentItem.RTFBody;
                    }
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, "AssignValues", "Parameter is of different type. It should be of type AppointmentItem");
                    return;
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "AssignValues", exception);
            }
            finally
            {
                // These assignments only reset local copies and do not affect the caller's
                // reference.
                p_objAppointmentItem = null;
                objAppointmentItem = null;
                strRecurrence = null;
            }
        }

        /// <summary>
        /// set time to comboboxes from Datetime object
        /// </summary>
        /// <param name="objDateTime">objDateTime</param>
        /// <param name="objComboBox">objComboBox</param>
        private void SetTimeToComboBox(DateTime objDateTime, ComboBox objComboBox)
        {
            // The AM/PM choice comes from Hour, which is shown on a 12-hour clock with zero-padded
            // minutes, the same form as the list entries. For example, 9:05 gives "9:05 AM".
            if (objDateTime.Hour < 12)
            {
                // SelectedText writes the text into the editable part. It does not select one of
                // the filled list entries.
                objComboBox.SelectedText = ((objDateTime.Hour + 11) % 12 + 1) + ":" + objDateTime.Minute.ToString("00") + " AM";
            }
            else
            {
                objComboBox.SelectedText = ((objDateTime.Hour + 11) % 12 + 1) + ":" + objDateTime.Minute.ToString("00") + " PM";
            }
        }

        /// <summary>
        /// Method to fill comboboxes with time entries ending at 30 minutes intervals
        /// </summary>
        /// <param name="objComboBox">objComboBox</param>
        private void FillTimeComboBox(ComboBox objComboBox)
        {
            try
            {
                // The list is cleared first, so calling this again on the same box does not add
                // the entries twice.
                if (objComboBox.Items.Count > 0)
                {
                    objComboBox.Items.Clear();
                }

                //entries run from 1:00 PM to 11:30 PM, then 12:00 AM, 12:30 AM, 1:00 AM ... 11:30 AM
                for (int j = 1; j <= 12; j++)
                {
                    // The twelfth pass adds midnight entries, so the list goes from 11:30 PM to
                    // 12:00 AM. In all, the two loops add 24 + 22 = 46 entries.
                    if (j != 12)
                    {
                        objComboBox.Items.Add(j.ToString() + ":00 PM");
                        objComboBox.Items.Add(j.ToString() + ":30 PM");
                    }
                    else
                    {
                        objComboBox.Items.Add(j.ToString() + ":00 AM");
                        objComboBox.Items.Add(j.ToString() + ":30 AM");
                    }
                }

                for (int j = 1; j <= 11; j++)
                {
                    objComboBox.Items.Add(j.ToString() + ":00 AM");
                    objComboBox.Items.Add(j.ToString() + ":30 AM");
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "FillTimeComboBox", exception);
            }
        }
        #endregion

        #region Language Methods
        /// <summary>
        /// Sets the labels and the check box text from the resource values for the current
        /// language. Call it again after each language switch, because nothing here refreshes the
        /// labels by itself.
        /// </summary>
        public void ChangeLanguage()
        {
            string METHOD_NAME = "ChangeLanguage";
            try
            {
                //assigning values to controls
                lblSubject.Text     =   ResourceFetcher.CalendarOtherProperty.CALENDAR_HEADER_SUBJECT;
                lblLocation.Text    =   ResourceFetcher.CalendarOtherProperty.CALENDAR_HEADER_LOCATION;
                lblStartTime.Text   =   ResourceFetcher.CalendarOtherProperty.CALENDAR_HEADER_START_TIME;
                lblEndTime.Text     =   ResourceFetcher.CalendarOtherProperty.CALENDAR_HEADER_END_TIME;
                lblRecurrence.Text  =   ResourceFetcher.CalendarOtherProperty.CALENDAR_HEADER_RECURRENCE;
                lblAttachment.Text  =   ResourceFetcher.CalendarOtherProperty.CALENDAR_HEADER_ATTACHMENT;
                checkBox_AllDayEvent.Text = ResourceFetcher.CalendarOtherProperty.CALENDAR_HEADER_ALLDAYEVENT;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exception);
            }
        }
        #endregion

        #region Clear Methods

        /// <summary>
        /// clears values in controls
        /// </summary>
        public void ClearValues()
        {
            string METHOD_NAME = "ClearValues";
            try
            {
                //clear values in the controls
                textBox_Subject.Text = "";
                
                if (comboBox_Location.Items.Count > 0)
                { 
                    comboBox_Location.Items.Clear(); 
                }
                // Clearing the items does not empty the editable text, so it is set separately.
                comboBox_Location.SelectedText = "";
                // DateTimePicker rejects DateTime.MinValue, so MinimumDateTime is the lowest value
                // it accepts for a reset.
                dateTimePicker_StartDate.Value = DateTimePicker.MinimumDateTime;
                dateTimePicker_EndDate.Value = DateTimePicker.MinimumDateTime;
                checkBox_AllDayEvent.Checked   = false;
                
                comboBox_StartTime.SelectedText = "";
                comboBox_EndTime.SelectedText = "";
                textBox_Recurrence.Text = "";
                richTextBox_msg.Text = "";
                richTextBox_msg.Rtf = "";

                // Attachment buttons are removed so that the next item does not show the previous
                // item's files.
                if (toolStrip_Attachments.Items.Count > 0)
                { 
                    toolStrip_Attachments.Items.Clear();
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exception);
            }
        }
        #endregion
    }
}
