/*
 * Holds one search filter's settings as a serializable set of unchecked get/set properties: a
 * name, a field type, a display name, the messaging item type, and a flag for whether it was
 * placed in a tool strip. Serialization copies the private fields behind these properties.
 */
using System;

namespace SelriVel.Tools.SearchUI
{
	[Serializable]
	internal class FilterCriteria
	{
		private string m_name;

		private string m_fieldType;

		private string m_displayName;

		private MessagingItemType m_itemType;

		private bool m_isAddedInToolStrip;

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public string FieldType
		{
			get
			{
				return m_fieldType;
			}
			set
			{
				m_fieldType = value;
			}
		}

		public string Display_name
		{
			get
			{
				return m_displayName;
			}
			set
			{
				m_displayName = value;
			}
		}

		public MessagingItemType ItemType
		{
			get
			{
				return m_itemType;
			}
			set
			{
				m_itemType = value;
			}
		}

		public bool isAddedInToolStrip
		{
			get
			{
				return m_isAddedInToolStrip;
			}
			set
			{
				m_isAddedInToolStrip = value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FilterCriteria()
		{
		}
	}
}
