using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Numerics;
using System.Runtime.Serialization.Formatters.Binary;
using Oyster.Math;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysReader2Helper;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Factory the examiner's reader catalogue names for Exchange databases (.edb): reads the page size
    /// from the database header (of a restored reader, from its state file) and creates the reader of that
    /// Exchange version (4 KiB pages: Exchange 2000/2003, 8 KiB: Exchange 2007, 16/32 KiB: Exchange 2010),
    /// new or restored from its state file.
    /// </summary>
    public class EdbReaderFactory : IReaderFactory2
    {
        /// <summary>signature of the database header (at offset 4)</summary>
        private const uint ESE_SIGNATURE = 0x89ABCDEF;
        /// <summary>offset of the page size in the database header</summary>
        private const int PAGE_SIZE_OFFSET = 236;

        public override IReader2 CreateInstance(CreateParam p_objCreateParam, string p_strkey)
        {
            int intPageSize = string.IsNullOrEmpty(p_objCreateParam.m_strDeSerialiseFilePath) ? GetPageSize(p_objCreateParam.m_strSourcePath) : GetStatePageSize(p_objCreateParam.m_strDeSerialiseFilePath);
            if (!string.IsNullOrEmpty(p_objCreateParam.m_strDeSerialiseFilePath))
            {
                DeSerialiseParams objDeSerialiseParams = new DeSerialiseParams();
                objDeSerialiseParams.m_strDeserialiseFilePath = p_objCreateParam.m_strDeSerialiseFilePath;
                objDeSerialiseParams.m_strSourcePath = p_objCreateParam.m_strSourcePath;
                objDeSerialiseParams.m_strDestinationPath = p_objCreateParam.m_strDestinationPath;
                objDeSerialiseParams.m_strType = p_objCreateParam.m_strFileType;
                if (intPageSize == (int)EdbEngine.PageSize.PAGE_4K)
                    return new Edb2003(objDeSerialiseParams, intPageSize, p_strkey);
                if (intPageSize == (int)EdbEngine.PageSize.PAGE_8K)
                    return new Edb2007(objDeSerialiseParams, intPageSize, p_strkey);
                return new Edb2010(objDeSerialiseParams, intPageSize, p_strkey);
            }
            if (intPageSize == (int)EdbEngine.PageSize.PAGE_4K)
                return new Edb2003(p_objCreateParam.m_strSourcePath, p_objCreateParam.m_strDestinationPath, intPageSize, p_strkey);
            if (intPageSize == (int)EdbEngine.PageSize.PAGE_8K)
                return new Edb2007(p_objCreateParam.m_strSourcePath, p_objCreateParam.m_strDestinationPath, intPageSize, p_strkey);
            return new Edb2010(p_objCreateParam.m_strSourcePath, p_objCreateParam.m_strDestinationPath, intPageSize, p_strkey);
        }

        /// <summary>
        /// The types a state file holds (Serialize of Edb2003, Edb2007, Edb2010): the reader's guid, the mapping
        /// table, the offset tables and the application variables with the tables and their columns, the mailboxes,
        /// the folders and the leaf pages an advance scan keeps (IntX keys, over BigInteger).
        /// </summary>
        internal static readonly Type[] StateTypes = { typeof(Guid), typeof(DataTable), typeof(Version), typeof(Hashtable), typeof(ArrayList), typeof(object),
            typeof(EdbEngine.ApplicationVariables), typeof(scanObject), typeof(EdbTable), typeof(EdbColumn), typeof(MsgParam), typeof(EdbMailbox), typeof(EdbFolder),
            typeof(EDBPublicFolder), typeof(EdbEngine.EdbMessageOffset), typeof(EdbEngine.AttachmentOffset), typeof(IntX), typeof(BigInteger),
            typeof(LeafNodeDictionaryCollection<IntX, int>), typeof(PrinoVexDictEnum<IntX, int>), typeof(Dictionary<IntX, int>), typeof(KeyValuePair<IntX, int>),
            EqualityComparer<IntX>.Default.GetType() };

        /// <summary>
        /// The page size of a saved reader, from its state file: the application variables written after
        /// the reader's guid, mapping table and offset tables (the examiner restores with no source path).
        /// </summary>
        internal static int GetStatePageSize(string p_strStatePath)
        {
            BinaryFormatter objFormatter = new BinaryFormatter();
            objFormatter.Binder = new AllowedTypesBinder(StateTypes);
            using (FileStream objStream = File.OpenRead(p_strStatePath))
            {
                for (int i = 0; i < 4; i++)
                    objFormatter.Deserialize(objStream);
                return ((EdbEngine.ApplicationVariables)objFormatter.Deserialize(objStream)).m_intPageSize;
            }
        }

        /// <summary>
        /// The page size the database header names. Headers of Exchange 2000/2003 leave it 0 (4 KiB
        /// pages); a file without the header (empty, cut off, no database) is taken as 4 KiB too, so
        /// that the reader itself reports that it cannot read it.
        /// </summary>
        internal static int GetPageSize(string p_strEdbPath)
        {
            byte[] btHeader = new byte[PAGE_SIZE_OFFSET + 4];
            int intRead = 0;
            using (FileStream objStream = new FileStream(p_strEdbPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                int intCount;
                while (intRead < btHeader.Length && (intCount = objStream.Read(btHeader, intRead, btHeader.Length - intRead)) > 0)
                    intRead += intCount;
            }
            if (intRead < btHeader.Length || BitConverter.ToUInt32(btHeader, 4) != ESE_SIGNATURE)
                return (int)EdbEngine.PageSize.PAGE_4K;
            int intPageSize = BitConverter.ToInt32(btHeader, PAGE_SIZE_OFFSET);
            return intPageSize == 0 ? (int)EdbEngine.PageSize.PAGE_4K : intPageSize;
        }
    }
}
