/*
 * Keeps one folder's mail rows in a DataTable and can save them to a file in
 * MessageClass.str_AppDestinationPath, then load them again when they are needed.
 * SerizalizeDataSource writes the table and then a Hashtable of COMPLETE_MAIL_ID to ID into one
 * stream, and sets blIsSerialized and ItemCount. After that, the DataSource getter reloads through
 * DeserializeQuartineDataSource whenever its table is null or empty. That method reads the same
 * two objects in the same order and puts the saved IDs back on the rows. The getter, the setter
 * and the serializer all share the BusinessLogic.lockDictionaryContainingDataTable lock.
 */
using System;
using System.Data;
using System.Collections;

using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace MailExaminer.Classes
{
    [Serializable]   
    public class FolderItemsDataSource
    {
        //To store actual source...        
        private DataTable dtSource;
        /// <summary>
        /// The folder id also names the file. For path "C:\out\" and id "42", the file is
        /// "C:\out\_42".
        /// </summary>
        internal string m_strFolderId;        
        private string m_strSerializedPath;
        public int ItemCount;
        /// <summary>
        /// This becomes true only after a successful serialize. From then on, an empty in-memory
        /// table is loaded from the file.
        /// </summary>
        public bool blIsSerialized;


        public DataTable DataSource
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                lock (BusinessLogic.lockDictionaryContainingDataTable)
                {
                    if (blIsSerialized)
                    {
                        // The loaded table is stored in dtSource, so later reads use it until it
                        // is cleared or emptied.
                        if (dtSource == null || dtSource.Rows.Count == 0)
                            return dtSource = DeserializeQuartineDataSource();
                    }
                    return dtSource;
                }
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                lock (BusinessLogic.lockDictionaryContainingDataTable)
                {
                    dtSource = value;
                }
            }
        }       

        /// <summary>
        /// A new source starts with an empty table and is not serialized, so the getter returns
        /// that table as it is.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public FolderItemsDataSource(string p_strFolderId)
        {
            m_strSerializedPath = "";
            m_strFolderId = p_strFolderId;
            this.dtSource = new DataTable();
            blIsSerialized = false;
            ItemCount = 0;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal DataTable DeserializeQuartineDataSource()
        {
            // If the file cannot be opened or read, the catch makes this return whatever was read
            // so far, which is null when the table itself was not read.
            DataTable dtSource = null;
            

            System.IO.FileStream fs = null;            
            BinaryFormatter bf = null;

            try
            {

                fs = new System.IO.FileStream(MessageClass.str_AppDestinationPath.TrimEnd('\\') + "\\_" + m_strFolderId, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                bf = new BinaryFormatter();
                dtSource = (DataTable)bf.Deserialize(fs);

                // This second Deserialize must follow the table's, because SerizalizeDataSource
                // wrote both objects, table first, into the same stream.
                Hashtable htOriginalIds = (Hashtable)bf.Deserialize(fs);

                if (dtSource != null)
                {
                    for (int i = 0; i < dtSource.Rows.Count; i++)
                    {
                        if (dtSource.Rows[i] != null)
                        {
                            string strIndex = Convert.ToString(dtSource.Rows[i][MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);
                            // Rows whose COMPLETE_MAIL_ID is not in the map keep the ID they were
                            // saved with.
                            if (htOriginalIds.ContainsKey(strIndex))
                            {
                                object objId = htOriginalIds[strIndex];
                                dtSource.Rows[i][MessageClass.constants.MailsDTCols.ID] = objId;
                            }
                        }
                    }
                }

                if (fs != null)
                    fs.Close();
            }
            catch (Exception ex)
            { }

            return dtSource;
        }


        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal void SerizalizeDataSource()
        {
            try
            {
                // the rows are written under the lock that the dequeuing workers add them under
                lock (BusinessLogic.lockDictionaryContainingDataTable)
                if (DataSource != null)
                {
                    // FileMode.Create overwrites any earlier file for this folder.
                    System.IO.FileStream fs = new System.IO.FileStream(MessageClass.str_AppDestinationPath.TrimEnd('\\') + "\\_" + m_strFolderId, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, DataSource);
                    
                    //To keep a copy of id seperately for build time enhancement
                    Hashtable hshtable=new Hashtable();     
                    if(DataSource!=null && DataSource.Rows.Count>0)
                    {                        
                            foreach (DataRow dr in DataSource.Rows)
                            {
                                // A row that fails here is skipped, and the remaining rows are
                                // still mapped.
                                try
                                {
                                    string strIndex=Convert.ToString(dr[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);
                                    object objId=dr[MessageClass.constants.MailsDTCols.ID];
                                    // Only the first ID for each key is kept. If two rows share
                                    // key "A" with IDs 5 and 7, the map holds A→5, and on reload
                                    // both rows get 5.
                                    if (!hshtable.ContainsKey(strIndex))
                                    {
                                        hshtable.Add(strIndex, objId);
                                    }
                                }
                                catch (Exception ex)
                                { }
                            }                       
                    }
                    bf.Serialize(fs, hshtable);

                    blIsSerialized = true;
                    // ItemCount records the row count at the moment of saving and stays 0 until
                    // the first save.
                    ItemCount=dtSource.Rows.Count;
                    fs.Close();
                }
            }
            catch (Exception ex)
            { }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void ClearDataSource()
        {
            dtSource.Clear();
            // With dtSource null, the next DataSource read loads from the file if blIsSerialized
            // is set, and returns null otherwise.
            dtSource = null;
        }
    }



}
