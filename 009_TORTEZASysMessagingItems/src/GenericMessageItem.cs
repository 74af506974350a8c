using System;
using System.Collections;
using System.Reflection;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Base of every item a reader hands on. The data are public properties so the writers can
    /// read them by name.
    /// </summary>
    [Serializable]
    public abstract class GenericMessageItem
    {
        public IPMClassType m_objIPMClassType;
        public Hashtable m_objCustomPropertiesHash = new Hashtable();

        public string Subject { get; set; }
        public string Body { get; set; }
        public string RTFBody { get; set; }
        public string HTMLBody { get; set; }
        public ArrayList Attachments { get; set; } = new ArrayList();
        public ArrayList Recipients { get; set; } = new ArrayList();
        public int Importance { get; set; }
        public string IPMClass { get; set; }
        public string Categories { get; set; }
        public string Companies { get; set; }
        public string FolderPath { get; set; }
        public string SenderEmailAddress { get; set; }
        public string SenderName { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public DateTime SentOn { get; set; }
        public int Size { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModificationTime { get; set; }
        public int Priority { get; set; }
        public int TaskMode { get; set; }
        public int BodyFormat { get; set; }
        public int Sensitivity { get; set; }
        public int FlagStatus { get; set; }
        public int FlagIcon { get; set; }
        public int Flags { get; set; }
        public string FlagRequest { get; set; }
        public string MessageClass { get; set; }
        public string EntryID { get; set; }
        public string BillingInformation { get; set; }
        public string Mileage { get; set; }
        public int InternetCodepage { get; set; }
        public DateTime ReminderTime { get; set; }
        public bool IsRecurring { get; set; }

        /// <summary>
        /// Copies every field of p_objSource (an item of the same type) into this item.
        /// </summary>
        public bool Clone(object p_objSource)
        {
            if (p_objSource == null || !GetType().IsInstanceOfType(p_objSource))
            {
                return false;
            }
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(this, f.GetValue(p_objSource));
                }
            }
            return true;
        }
    }
}
