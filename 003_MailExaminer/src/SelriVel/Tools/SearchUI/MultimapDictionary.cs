/*
 * Maps each string key to an ArrayList of values, so one key can hold many values. The list is
 * created on the first value for a key, and the key is dropped once its last value is removed.
 * Add, AddRange, Remove and TryGetValue catch their own exceptions and pass them to
 * SearchUserControl.LogError, so callers never see them thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// A class that will hold duplicate keys.
    /// Will is not thread safe
    /// </summary>
    class MultimapDictionary
    {
        int m_count;
        /// <summary>
        /// Counts distinct keys, not stored values: keys "a" with [1,2] and "b" with [3] give a
        /// count of 2.
        /// </summary>
        public int Count
        {
            get { return m_dictionary.Count; }
        }
        Dictionary<string, ArrayList> m_dictionary;
        public Dictionary<string, ArrayList> ObjMultimapDictionary
        {
            set { m_dictionary = value; }
            get { return m_dictionary; }
        }
        private const string CLASS_NAME = "MultimapDictionary";

        public MultimapDictionary()
        {
            try
            {
                m_dictionary = new Dictionary<string, ArrayList>();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        /// <summary>
        /// The finalizer only clears the reference; the dictionary itself is reclaimed by the
        /// garbage collector.
        /// </summary>
        ~MultimapDictionary()
        {
            try
            {
                m_dictionary = null;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Destructor MultimapDictionary", ex);
            }
        }

        public void Add(string p_key, object p_value)
        {
            try
            {
                ArrayList valueList;

                // The list is created and registered on the first value for a key, so later adds
                // append to that same list. Duplicate values are kept: Add("k",1) twice gives
                // [1,1].
                if (!m_dictionary.TryGetValue(p_key, out valueList))
                {
                    valueList = new ArrayList();
                    m_dictionary.Add(p_key, valueList);
                }

                valueList.Add(p_value);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Add", ex);
            }
        }

        public void AddRange(string p_key, ArrayList p_values)
        {
            try
            {
                ArrayList valueList;

                if (!m_dictionary.TryGetValue(p_key, out valueList))
                {
                    valueList = new ArrayList();
                    m_dictionary.Add(p_key, valueList);
                }

                // Values are appended after any existing ones, so AddRange("k",[2,3]) on a key
                // holding [1] gives [1,2,3].
                foreach (object value in p_values)
                {
                    valueList.Add(value);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Add", ex);
            }
        }

        public void Remove(string p_key, object p_value)
        {
            try
            {
                ArrayList valueList;

                if (m_dictionary.TryGetValue(p_key, out valueList))
                {
                    // ArrayList.Remove drops only the first element equal by Equals; a value that
                    // is not present is ignored.
                    valueList.Remove(p_value);
                    // Removing the emptied key keeps Count and TryGetValue from reporting keys
                    // that hold no values.
                    if (valueList.Count == 0)
                    {
                        m_dictionary.Remove(p_key);
                    }
                }                
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Remove", ex);
            }
        }

        public bool TryGetValue(string p_key, out ArrayList p_valueList)
        {
            bool success = false;
            p_valueList = new ArrayList();
            try
            {
                // For a missing key, the dictionary lookup overwrites the preset empty list with
                // null, so the caller gets false and null.
                if (m_dictionary.TryGetValue(p_key, out p_valueList))
                {
                    success = true;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "TryGetValue", ex);
            }

            return success;
        }
    }
}
