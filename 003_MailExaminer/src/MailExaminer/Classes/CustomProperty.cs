/*
 * Holds one named value with its read-only and visibility flags, a category and a description.
 * Name, read-only and visibility are fixed once constructed; value, category and description can
 * be changed later.
 */
namespace MailExaminer.Classes
{
    public class CustomProperty
    {
        string sName;
        bool bReadOnly;
        bool bVisible;
        object objValue;
        string sCategory;
        string sDescription;

        public CustomProperty(string sName, object value, bool bReadOnly, bool bVisible, string sCategory, string sdescription)
        {
            // Each argument overwrites the default set just before it, so a null name, category or
            // description passed in stays null.
            this.sName = string.Empty;
            this.bVisible = true;
            this.sCategory = string.Empty;
            this.sDescription = string.Empty;
            this.sName = sName;
            this.objValue = value;
            this.bReadOnly = bReadOnly;
            this.bVisible = bVisible;
            this.sCategory = sCategory;
            this.sDescription = sdescription;
        }

        public bool ReadOnly
        {
            get { return bReadOnly; }
        }
        public string Name
        {
            get { return sName; }
        }
        public bool Visible
        {
            get { return bVisible; }
        }

        public object Value
        {
            // The setter replaces the value even when ReadOnly is true.
            get { return objValue; }
            set { objValue = value; }
        }

        public string Category
        {
            get { return sCategory; }
            set { sCategory = value; }
        }

        public string Description
        {
            get { return sDescription; }
            set { sDescription = value; }
        }

    }
}
