/*
 * Turns node blocks of a 32-bit PST file into decrypted byte pages and parses their headers into a
 * MessageItem. getEncryptionType reads a block's first eight bytes to choose an encryption code.
 * decryptNodePageSimple uses that code to fetch and decode the block, decryptNodePage appends the
 * result to the item's ByteArrPages, and readPageMetaData later parses a page from that list by
 * index into a PageData entry. For message pages, readPageMetaData also follows reference values
 * to a map location. readListArrayBlock gathers the child blocks listed in an array block,
 * decrypts each and joins them into one buffer, while the two print methods dump the reader's
 * dictionaries and marker lists to CSV files when a debug directory exists.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using log4net;

using System.Runtime.CompilerServices;


using PrinoVex.Recovery.Email;

namespace PrinoVex.Recovery.Email
{
	public partial class PSTReader32Bit : PSTReaderManager
	{
		/// <summary>
		/// Parses the page at p_iPageIndex in ByteArrPages: an 8-byte header (index offset, page
		/// type, reference value), a two-byte count at the index offset, and an array of record
		/// offsets starting four bytes after it. On success the PageData is appended to PDataPages
		/// and true is returned. Any failed check or exception returns false without appending.
		/// Message and map pages also copy header values onto the item.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool readPageMetaData(int p_iPageIndex, ref MessageItem p_contItemObj)
		{
			int iPageType = 0;
			int iRefPageIndex = 0;
			int iRefRecordIndex = 0;
			int iIndexOffset = 0;
			int iRefValue = 0;
			
			int iint16 = 0;
			int iPrevOfft = 0;

			byte[] byteBuffer = null;

			Stream strm = null;
			BinaryReader arrayBinReader = null;
			try
			{
				#region 	readPageMetaData

				#region 		sanity checks
				// The index must point at a page already added, which decryptNodePage does by
				// appending.
				if (p_iPageIndex < 0 || p_iPageIndex >= p_contItemObj.ByteArrPages.Count)
					return false;
				
				byteBuffer = (byte[])p_contItemObj.ByteArrPages[p_iPageIndex];
				
				#region 			open and check byteArrays
				strm = new MemoryStream(byteBuffer);
				arrayBinReader = new BinaryReader(strm);
				
				// Eight bytes cover the three header fields read next.
				if (byteBuffer != null && byteBuffer.Length < 8)
					return false;
				#endregion open and check byteArrays
				
				#endregion		sanity checks
				
				#region reading page header(structure MsgRecordHdr32)
				MessageItem.PageData tempPageData = new MessageItem.PageData();
				// Bytes 0-1. The unsigned value is cast to short, so an offset of 0x8000 or more
				// turns negative and fails the range check below.
				tempPageData.IndexOffset = (short)(arrayBinReader.ReadUInt16() & 0xFFFF);
				
				iIndexOffset = tempPageData.IndexOffset;
				
				// Bytes 2-3 hold the page type compared with 0xbcec and 0x7cec below;
				// getEncryptionType reads the same two bytes of a block to classify it.
				iPageType = arrayBinReader.ReadUInt16() & 0xFFFF;
				
				// Bytes 4-7, later split by readRefValue for message and map pages.
				iRefValue = arrayBinReader.ReadInt32();
				#endregion
				
				#region read Page meta data
				
				// The offset must leave room in the buffer for the two-byte count read there.
				if (tempPageData.IndexOffset >= 0 && tempPageData.IndexOffset < (byteBuffer.Length - 1 - sizeof(Int16)))
				{
					
					strm.Seek(tempPageData.IndexOffset, SeekOrigin.Begin);
					tempPageData.IndexCount = (short)(arrayBinReader.ReadInt16() & 0xFFFF);
				}
				else
					return false;
				
				//read the IndexOffsetArray discarding any bad offsets
				tempPageData.IndexArray = new ArrayList();
				// The stored offsets start four bytes past the index offset; entry zero is not
				// stored in the page and is added as 0, so the list always begins at the start of
				// the page.
				if ((tempPageData.IndexOffset + 4) < byteBuffer.Length)
				{
					strm.Seek(tempPageData.IndexOffset + 4, SeekOrigin.Begin);
					
					tempPageData.IndexArray.Add(0);//adding zero offset;
				}
				else
					return false;
				
				// Reads at most IndexCount + 1 values and stops early at the end of the buffer.
				// The first value is always kept. Later ones are kept only if positive, not past
				// IndexOffset and not smaller than the last kept one, so a bad entry is dropped
				// and shortens the list.
				for (int i = 1; i < (tempPageData.IndexCount + 2) && strm.Position + sizeof(Int16) <= strm.Length; ++i)
				{
					iint16 = arrayBinReader.ReadInt16() & 0xFFFF;
					
					if (1 == i)
						iPrevOfft = iint16;
					
					if ((iint16 > 0 && iint16 <= tempPageData.IndexOffset && iPrevOfft <= iint16) || 1 == i)
					{
						
						iPrevOfft = iint16;
						tempPageData.IndexArray.Add(iint16);
					}
				}
				#endregion read Page meta data
				
				#region do some checks
				// Any dropped or missing entry fails the page. Example: IndexOffset 0x100 and
				// IndexCount 2 read three values at 0x104, 0x106 and 0x108. Values 0x0C, 0x40 and
				// 0x100 give [0, 0x0C, 0x40, 0x100], four entries as required.
				if (tempPageData.IndexArray.Count != tempPageData.IndexCount + 2)
					return false;
						
				// The last kept offset must equal IndexOffset or be one less than it; in the
				// example above it is 0x100, so the page passes.
				if ((tempPageData.IndexOffset != ((int)tempPageData.IndexArray[tempPageData.IndexArray.Count - 1])) &&
					(tempPageData.IndexOffset != ((int)tempPageData.IndexArray[tempPageData.IndexArray.Count - 1] + 1)))
					return false;
				#endregion
				
				#region if type is Message Page (0xbcec)
				if (iPageType == 0xbcec)
				{
					p_contItemObj.IndexOffset = iIndexOffset;
					
					p_contItemObj.Type = iPageType;
					
					p_contItemObj.RefValue = iRefValue;
					
					// readRefValue splits the reference into a page index and a record index,
					// which are checked against the page list and the offset array below.
					readRefValue(p_contItemObj.RefValue, ref iRefPageIndex, ref iRefRecordIndex);
					
					// When either index is out of range, the header is not read and b5HeaderObj
					// keeps its earlier values for the 0xb5 test below.
					if (iRefPageIndex >= 0 && iRefPageIndex < p_contItemObj.ByteArrPages.Count &&
						iRefRecordIndex >= 0 && iRefRecordIndex < tempPageData.IndexArray.Count)
					{
						
						// The record is read from this page's buffer, at the offset its record
						// index selects in IndexArray; its first eight bytes form the header read
						// next.
						strm.Position = (int)tempPageData.IndexArray[iRefRecordIndex];
						
						p_contItemObj.b5HeaderObj.Type = arrayBinReader.ReadByte(); // MAPI PROPERTY TYPE;
						p_contItemObj.b5HeaderObj.IdentifierSize = arrayBinReader.ReadByte(); // ID SIZE;
						p_contItemObj.b5HeaderObj.ValueSize = arrayBinReader.ReadByte();  // VALUE SIZE;
						p_contItemObj.b5HeaderObj.Level = arrayBinReader.ReadByte();    // BTREE LEVEL;
						p_contItemObj.b5HeaderObj.RefValue = arrayBinReader.ReadInt32();    // VALUE OF REF OFFSET
					}
					
					// A message page whose referenced record does not start with 0xb5 is refused,
					// and its PageData is not appended.
					if (p_contItemObj.b5HeaderObj.Type != 0xb5)
						return false;
					
					// The header's own reference is split the same way, and the results are stored
					// as the item's map page and record numbers.
					readRefValue(p_contItemObj.b5HeaderObj.RefValue, ref iRefPageIndex, ref iRefRecordIndex);
					
					p_contItemObj.MapPageNo = iRefPageIndex;
					p_contItemObj.MapRecordNo = iRefRecordIndex;
				}
				#endregion
				
				#region if type is Map Page (0x7cec)
				if ((iPageType) == 0x7cec)
				{
					p_contItemObj.IndexOffset = iIndexOffset;
					
					p_contItemObj.Type = iPageType;
					p_contItemObj.RefValue = iRefValue;
					// The indices are reset before the map page's reference value is split.
					iRefPageIndex = 0;
					iRefRecordIndex = 0;
					
					readRefValue(iRefValue, ref iRefPageIndex, ref iRefRecordIndex);			
					
				}
				#endregion
				
				// Pages of any other type still pass the checks and are appended, with no item
				// fields set.
				p_contItemObj.PDataPages.Add(tempPageData);
					
				return true;
				#endregion readPageMetaData
			}
			catch(Exception ex)
			{
				// Reads past the buffer end here; the log names the page index and the item's file
				// offset.
				PSTReaderManager.m_objLogFile.Fatal("readPageMetaData : Exception reading page Metadata(PageIndex,Contact'sFileOffset)=(" + p_iPageIndex + "," + p_contItemObj.FileOffset + "); Exception : " + ex.Message);
				return false;
			}
		}	

		/// <summary>
		/// Decrypts one node block and appends it to ByteArrPages, so its position in that list is
		/// the page index readPageMetaData later takes. Nothing is appended when decryption fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool decryptNodePage(int p_iEncryption, BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
		{
			byte[] pageData = null;

			try
			{		
				#region decrypt node page
				if (false == decryptNodePageSimple(p_iEncryption, p_IndexNodeObj, ref pageData))
					return false;				
				
				p_contItemObj.ByteArrPages.Add(pageData);
				
				return true;
				#endregion decrypt node page
			}
			catch(Exception ex)
			{
				PSTReaderManager.m_objLogFile.Fatal("decryptNodePage : Exception reading page and decrypting it(offset)=" + p_IndexNodeObj.Offset + "; Exception : " + ex.Message);
				return false;
			}
		}
		
		/// <summary>
		/// Reads an array block at p_IndexNodeObj.Offset: a 2-byte field that is skipped, a child
		/// count, a 4-byte value that is skipped, then one 4-byte offset per child. Each offset is
		/// resolved to a leaf node, and each child is decrypted and joined in order into p_page. An
		/// unresolved child, a rejected code or a failed decryption returns false and leaves p_page
		/// as the caller passed it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool readListArrayBlock(int p_iEncryption, BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj, ref byte[] p_page)
		{			
			FileStream arrdataFs = null;
			BinaryReader arrAttSizeBinReader = null;			
			
			BTreeIndexLeafNode indexNodeObj = null;
			ArrayList arrListIndexNodeOffset = null;
			
			int iOffsets = 0;//number of offsets				
			long indexNodeOffset = 0;
			int offsetArryIdx = 0;
			try
			{	
				//open the stream and the reader
				arrdataFs = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					
				// The file is opened here and closed in finally on every path, including early
				// returns.
				arrAttSizeBinReader = new BinaryReader(arrdataFs);			
				
				//p_IndexNodeObj is the node in the index list we get by SearchRecord32Bit
				arrdataFs.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
				
				arrAttSizeBinReader.ReadInt16();//2 bytes : padding;
				// The count is read as unsigned, so it ranges from 0 to 65535.
				iOffsets = arrAttSizeBinReader.ReadInt16() & 0xFFFF;
				arrAttSizeBinReader.ReadInt32();//4 bytes : reference value;
					
				//allocate the size array
				p_contItemObj.DescIDNodes = new ArrayList();
				// DescIDNodes above is replaced with an empty list whenever the header was read,
				// even if the block is refused later.
				arrListIndexNodeOffset = new ArrayList();
				
				
				//read all the node offsets containing the fragmented array
				for (offsetArryIdx = 0; offsetArryIdx < iOffsets && arrdataFs.Position + 4 < fileSize; ++offsetArryIdx)
				{
					indexNodeOffset = 0;
						
					indexNodeObj = new BTreeIndexLeafNode();
					// Each 4-byte value is an offset key; a zero or negative value, or one
					// SearchIndexNodeRecord cannot find, ends the loop early. The loop also stops
					// when the next read would not end before fileSize, and any early stop makes
					// the count check below fail.
					indexNodeOffset = arrAttSizeBinReader.ReadInt32();
					
					// With scan type 1, SearchRecord32Bit is called with the offset and the block
					// B-tree root before the lookup.
					if (1 == m_iScanType)
						SearchRecord32Bit(indexNodeOffset, m_BrefBlockBTreeRootNode);
					
					if (indexNodeOffset > 0 && SearchIndexNodeRecord(indexNodeOffset, out indexNodeObj))
						arrListIndexNodeOffset.Add(indexNodeObj);
					else
						break;
				}
				
				//err on the side of caution - means do not accept the fragmented attachment if anything goes wrong
				//do not accept partial fragments
				if (arrListIndexNodeOffset != null && arrListIndexNodeOffset.Count != iOffsets)
					return false;
						
				
				
				//we are dealing with a fragmented attachment - within allowable limits of course
				Int64 ArrayTotalSize = 0;
								
				// Only codes 0, 0x01 and 0x02 are accepted here, a narrower set than
				// decryptNodePageSimple takes. The same code is applied to every child.
				if (p_iEncryption != 0x01 && 
					p_iEncryption != 0x02 && 
					p_iEncryption != 0)
					return false;
					
				//we have been passed a valid count of child nodes
				//so now start decrypting each child
				
				if (iOffsets == arrListIndexNodeOffset.Count)
				{
					// Children are held until all have decrypted, so the joined buffer can be
					// sized exactly.
					ArrayList pageArrayTemp = new ArrayList();
					
					ArrayTotalSize = 0;
					// With a count of zero no child is read, the total stays 0, and p_page becomes
					// an empty array with true returned.
					byte[] curPage = new byte[0];
					foreach (BTreeIndexLeafNode curBTreeLeafNode in arrListIndexNodeOffset)
					{
						// A child that fails to decrypt fails the whole block, so no partial
						// joined page is returned.
						if (decryptNodePageSimple(p_iEncryption, curBTreeLeafNode, ref curPage) && curPage.Length == curBTreeLeafNode.Size)
						{
							pageArrayTemp.Add(curPage);
							// A child whose decrypted length does not match its node size is
							// refused as a failed decryption.
							ArrayTotalSize += curPage.Length;
						}
						else
							return false;
					}
					
					// now combine all the pages into a single one;
					
					p_page = new byte[ArrayTotalSize];
					
					// Copies each child right after the previous one. Example: children of 8192,
					// 8192 and 100 bytes give a 16484-byte page, with copies starting at 0, 8192
					// and 16384.
					int pIdx = 0;
					for (int i = 0; i < pageArrayTemp.Count; ++i)
					{
						Array.Copy((byte[])pageArrayTemp[i], 0, p_page, pIdx, ((byte[])pageArrayTemp[i]).Length);
						pIdx += ((byte[])pageArrayTemp[i]).Length;
					} 
					// now we are done and we have a complete pigeon hole of the same size as the original array;
					return true;
				}
			}
			catch(Exception ex)
			{
				PSTReaderManager.m_objLogFile.Fatal(ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
				return false;
			}
			finally
			{
				 if (arrAttSizeBinReader != null)
					arrAttSizeBinReader.Close();
				arrAttSizeBinReader = null;
				
				if (arrdataFs != null)
					arrdataFs.Close();			
				arrdataFs = null;				
			}
			return false;
		}

		/// <summary>
		/// Fetches and decodes one block by encryption code. Codes 0x00 and 0x08 are read as
		/// stored, 0x01 and 0x09 go through compressibleDecryption, and 0x02 and 0x0a go through
		/// strongDecryption. Returns true only when the resulting page is exactly
		/// p_IndexNodeObj.Size bytes. The stream and reader handed back by the helpers are not
		/// kept.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool decryptNodePageSimple(int p_iEncryption, BTreeIndexLeafNode p_IndexNodeObj, ref byte[] p_page)
		{
			Stream strm = null;
			BinaryReader arrayBinReader = null;
			
			// Cleared first, so a rejected code or an exception leaves null rather than the
			// caller's earlier buffer.
			p_page = null;

			bool blRet = false;
			try
			{
				//sanity checks;
				if (p_iEncryption != 0x00 && 
					p_iEncryption != 0x01 &&
					p_iEncryption != 0x02 &&
					p_iEncryption != 0x08 &&
					p_iEncryption != 0x09 &&
					p_iEncryption != 0x0a)
					return false;

				
				//only data blocks can have no encryption
				if (p_iEncryption == 0x00 || p_iEncryption == 0x08)
				{
					// Codes 0x00 and 0x08 take the bytes unchanged.
					getBuffer(p_IndexNodeObj.Offset, p_IndexNodeObj.Size, out p_page);
					
					// A size mismatch leaves an empty page and fails the read below.
					if (p_page == null || p_page.Length != p_IndexNodeObj.Size)
						p_page = new byte[0];
				}
				//data blocks are blocks that hold things like attachments and message text
				//compressible  encrypted data blocks
				else if (p_iEncryption == 0x01 || p_iEncryption == 0x09)
				{
					if (!compressibleDecryption(p_IndexNodeObj, out p_page, out strm, out arrayBinReader))
						return false;
					
					if (p_page == null || p_page.Length != p_IndexNodeObj.Size)
						p_page = new byte[0];
				}
				//most data structure blocks are encrypted with strong level using following algorithm
				else if (p_iEncryption == 0x02 || p_iEncryption == 0x0a)
				{
					if (!strongDecryption(p_IndexNodeObj, out p_page, out strm, out arrayBinReader))
						return false;
					
					if (p_page == null || p_page.Length != p_IndexNodeObj.Size)
						p_page = new byte[0];
				}
				
				// An encryption code outside the accepted set, a failed decryption or a page
				// whose length is not the node size returns false.
				blRet =  p_page.Length == p_IndexNodeObj.Size;
			}
			catch(Exception ex)
			{
				PSTReaderManager.m_objLogFile.Fatal(ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
				
				blRet =  false;
			}

			return blRet;
		}


		/// <summary>
		/// Reads Size bytes at the node's offset and runs DecryptStrongBlk over them, using the
		/// node Id and size. It then wraps the result in a MemoryStream and a BinaryReader that the
		/// caller receives. On refusal or exception, all three outputs are null and false is
		/// returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool strongDecryption(BTreeIndexLeafNode p_IndexNodeObj, out byte[] p_byteBuffer, out Stream p_strm, out BinaryReader p_arrayBinReader)
		{			
			bool blRet =  false;
			int nBytesToRead = p_IndexNodeObj.Size;
			
			try
			{					
				// Example: a node of 8192 bytes passes, while one of 8193 or 0 bytes returns false
				// without reading.
				if (nBytesToRead > 0 && nBytesToRead <= 8192)
				{
					getBuffer(p_IndexNodeObj.Offset, p_IndexNodeObj.Size, out p_byteBuffer);
					
					DecryptStrongBlk(p_IndexNodeObj.Id, p_IndexNodeObj.Size, ref p_byteBuffer);
					
					p_strm = new MemoryStream(p_byteBuffer);					
					p_arrayBinReader = new BinaryReader(p_strm);
					blRet =  true;
				}
				else
				{
					p_byteBuffer = null;
					p_strm = null;
					p_arrayBinReader = null;
					blRet =  false;
				}
			}
			catch(Exception ex)
			{
				PSTReaderManager.m_objLogFile.Fatal(ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
				
				p_byteBuffer = null;
				p_strm = null;
				p_arrayBinReader = null;
				
				blRet =  false;
			}
			
			return blRet;
		}
		
		/// <summary>
		/// Classifies the block at p_IndexNodeObj.Offset by reading a 16-bit signature, a second
		/// 16-bit field and a 32-bit reference, and writes a code into p_iEncryption.
		/// decryptNodePageSimple accepts 0x00, 0x01, 0x02, 0x08, 0x09 and 0x0a; the codes 0x03,
		/// 0x04 and 0x07 set here fall outside that set. Returns false, with p_iEncryption
		/// unchanged, when no rule matches or an exception occurs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool getEncryptionType(ref int p_iEncryption, ref BTreeIndexLeafNode p_IndexNodeObj)
		{
			FileStream fsIndexBlk = null;
			BinaryReader indexNodeBinReader = null;
			
			int iblockSig = 0;
			int iCRCType = 0;
			uint ui32Bidref = 0;
			bool flgGotEncryptionType = false;
			try
			{													
				fsIndexBlk = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					
				indexNodeBinReader = new BinaryReader(fsIndexBlk);
				
				//go to the block's start
				fsIndexBlk.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
					
				//read the signature
				iblockSig = indexNodeBinReader.ReadUInt16() & 0xFFFF;
			
				// This field sits where readPageMetaData reads the page type, so for a page stored
				// in clear it holds that type.
				iCRCType = indexNodeBinReader.ReadUInt16() & 0xFFFF;			
				
				//read the ref value
				ui32Bidref = indexNodeBinReader.ReadUInt32();
				
				//do some quick checks;
				if ((iblockSig == 0x0201) &&
					(ui32Bidref > 0x007F7024 && ui32Bidref <= 0xFFDF2848) &&
					(iCRCType > 0 && iCRCType <= 514))
				{
					//its a new signature - no encryption
					p_iEncryption = 0x04;					
					flgGotEncryptionType = true;
				}
				else if ((iblockSig == 0x0101) &&
					(ui32Bidref > 0x00002000 && ui32Bidref <= 0x007F7024) &&
					(iCRCType > 0 && iCRCType <= 1021))
				{
					//its an old signature - no encryption;
					p_iEncryption = 0x03;					
					flgGotEncryptionType = true;
				}
				else if (iCRCType == 0xbcec)
				{
					// Page type 0xbcec read in clear gives code 0x00, and 0x7cec below gives 0x08,
					// the codes decryptNodePageSimple takes unchanged. These tests run only when
					// neither signature rule above matched.
					p_iEncryption = 0x00;					
					flgGotEncryptionType = true;
				}
				else if (iCRCType == 0x93ff)
				{
					// This value and 0x1cff below give 0x01 and 0x09, the codes
					// decryptNodePageSimple sends to compressibleDecryption.
					p_iEncryption = 0x01;					
					flgGotEncryptionType = true;
				}
				else if (iCRCType == 0x7cec)
				{
					p_iEncryption = 0x08;					
					flgGotEncryptionType = true;
				}
				else if (iCRCType == 0x1cff)
				{
					p_iEncryption = 0x09;					
					flgGotEncryptionType = true;
				}
				
				// When nothing matched in clear, the first bytes are strong-decrypted and tested
				// again for a page type.
				if (!flgGotEncryptionType)
				{
					BTreeIndexLeafNode strongEncrIndexNodeObj = new BTreeIndexLeafNode();
					Stream strmTmp = null;
					BinaryReader arrayBinReaderTmp = null;
					byte[] bytIndxPgDataTmp = null;
					
					strongEncrIndexNodeObj.Id = p_IndexNodeObj.Id;
					strongEncrIndexNodeObj.Offset = p_IndexNodeObj.Offset;					
					// Only four bytes are needed for the test; a node smaller than that keeps its
					// own size.
					strongEncrIndexNodeObj.Size = p_IndexNodeObj.Size > 4 ? (short)4 : p_IndexNodeObj.Size;
					
					if (strongDecryption(strongEncrIndexNodeObj, out bytIndxPgDataTmp, out strmTmp, out arrayBinReaderTmp))
					{
						//we only need to decrypt four bytes;
						if (bytIndxPgDataTmp[2] == 0xEC && bytIndxPgDataTmp[3] == 0xBC)
						{
							// Bytes EC BC read little-endian are 0xBCEC, the message page type,
							// giving code 0x02; EC 7C below (0x7CEC) gives 0x0a.
							p_iEncryption = 0x02;
							flgGotEncryptionType = true;
						}
						else if (bytIndxPgDataTmp[2] == 0xEC && bytIndxPgDataTmp[3] == 0x7C)
						{
							p_iEncryption = 0x0a;
							flgGotEncryptionType = true;
						}
						else
						{
							// Any other decrypted bytes still count as classified, with code 0x07,
							// so this branch also returns true.
							p_iEncryption = 0x07;
							flgGotEncryptionType = true;
						}
					}
				}
			}			
			catch(Exception ex)
			{
				PSTReaderManager.m_objLogFile.Fatal(ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
				flgGotEncryptionType = false;
			}
			finally
			{
				if (indexNodeBinReader != null)
					indexNodeBinReader.Close();
				indexNodeBinReader = null;
				
				if (fsIndexBlk != null)
					fsIndexBlk.Close();
				fsIndexBlk = null;
			}
			return flgGotEncryptionType;
		}
		

		/// <summary>
		/// Writes three CSV files into a fixed debug directory, only when that directory exists.
		/// They hold the unique index node dictionary (offset and size), the unique descriptor node
		/// dictionary (desc, list and parent IDs) and the generic item dictionary. Each entry
		/// writes its key alone on one line, then a row for the entry and one row per child under
		/// the same key. Each file has its own try with an empty catch, so a failure on one does
		/// not stop the others or reach the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void printNodeDetails()
		{
			if (System.IO.Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook"))
			{
				try
				{
					System.IO.FileInfo fiUniqueIndexForPPTDataCopy = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Unique Index Nodes.csv");
					// CreateText replaces any earlier file of the same name on each call.
					System.IO.StreamWriter writestreamUniqueIndexForPPTDataCopy = fiUniqueIndexForPPTDataCopy.CreateText();
					
					writestreamUniqueIndexForPPTDataCopy.WriteLine(@"btree_Index_leaf_node");
					writestreamUniqueIndexForPPTDataCopy.WriteLine(@"Unique Node No,offset,size");
					
					foreach (KeyValuePair<long, BTreeIndexLeafNode> curNodeKeyValPair in m_uniqueIndexDictList)
					{
						writestreamUniqueIndexForPPTDataCopy.WriteLine("{0}", curNodeKeyValPair.Key);
						
						writestreamUniqueIndexForPPTDataCopy.WriteLine("{0},{1},{2}", curNodeKeyValPair.Key, curNodeKeyValPair.Value.Offset, curNodeKeyValPair.Value.Size);
						
						if (curNodeKeyValPair.Value.ChildNodes != null)
						{
							foreach (BTreeIndexLeafNode curChildNode in curNodeKeyValPair.Value.ChildNodes)
							{
								writestreamUniqueIndexForPPTDataCopy.WriteLine("{0},{1},{2}", curNodeKeyValPair.Key, curChildNode.Offset, curChildNode.Size);
							}
						}
					}
					
					writestreamUniqueIndexForPPTDataCopy.Close();
					writestreamUniqueIndexForPPTDataCopy = null;
					fiUniqueIndexForPPTDataCopy = null;
				}
				catch (Exception)
				{
				}
				
				
				
				try
				{
					System.IO.FileInfo fiUniqueDescForPPTDataCopy = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Unique desc Nodes.csv");
					System.IO.StreamWriter writestreamUniqueDescForPPTDataCopy = fiUniqueDescForPPTDataCopy.CreateText();
					
					writestreamUniqueDescForPPTDataCopy.WriteLine(@"btree_desc_leaf_node");
					writestreamUniqueDescForPPTDataCopy.WriteLine(@"Unique Node No,desc_id,list_id,parent_id");
					
					foreach (KeyValuePair<long, BTreeDescLeafNode> curNodeKeyValPair in m_uniqueDescDictList)
					{
						writestreamUniqueDescForPPTDataCopy.WriteLine("{0}", curNodeKeyValPair.Key);
						writestreamUniqueDescForPPTDataCopy.WriteLine("{0},{1},{2},{3}", curNodeKeyValPair.Key, curNodeKeyValPair.Value.DescID, curNodeKeyValPair.Value.ListID, curNodeKeyValPair.Value.ParentID);
						
						if (curNodeKeyValPair.Value.ChildNodes != null)
						{
							foreach (BTreeDescLeafNode curChildNode in curNodeKeyValPair.Value.ChildNodes)
							{
								writestreamUniqueDescForPPTDataCopy.WriteLine("{0},{1},{2},{3}", curNodeKeyValPair.Key, curChildNode.DescID, curChildNode.ListID, curChildNode.ParentID);
							}
						}
					}
					
					writestreamUniqueDescForPPTDataCopy.Close();
					writestreamUniqueDescForPPTDataCopy = null;
					fiUniqueDescForPPTDataCopy = null;
				}
				catch (Exception)
				{
				}
				
				
				
				try
				{
					System.IO.FileInfo fiGenericItemsToRecoverForPPT = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Generic Items list.csv");
					System.IO.StreamWriter writestreamGenericItemsToRecoverForPPT = fiGenericItemsToRecoverForPPT.CreateText();
					
					writestreamGenericItemsToRecoverForPPT.WriteLine(@"ID,file offset,ItemType,Size,No of Childs");
					
					foreach (KeyValuePair<long, GenericItem> curGItemKeyValPair in m_genericItemsDictList)
					{
						writestreamGenericItemsToRecoverForPPT.WriteLine("{0}", curGItemKeyValPair.Key);
						// The child-count column is 0 when ChildNodes is null, and child rows
						// always write 0 there.
						writestreamGenericItemsToRecoverForPPT.WriteLine("{0},{1},{2},{3},{4}", curGItemKeyValPair.Value.Id, curGItemKeyValPair.Value.FileOffset, curGItemKeyValPair.Value.itemType, curGItemKeyValPair.Value.size, curGItemKeyValPair.Value.ChildNodes == null ? 0 : curGItemKeyValPair.Value.ChildNodes.Count);
						
						if (curGItemKeyValPair.Value.ChildNodes != null)
						{
							foreach (GenericItem curChildGItem in curGItemKeyValPair.Value.ChildNodes)
							{
								writestreamGenericItemsToRecoverForPPT.WriteLine("{0},{1},{2},{3},{4}", curChildGItem.Id, curChildGItem.FileOffset, curChildGItem.itemType,
																				 curChildGItem.size, 0);
							}
						}
					}
					
					writestreamGenericItemsToRecoverForPPT.Close();
					writestreamGenericItemsToRecoverForPPT = null;
					
					fiGenericItemsToRecoverForPPT = null;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Writes one CSV per verified marker offset list into a Markers subfolder of the debug
		/// directory, only when that folder exists. Each file has an offset header followed by one
		/// offset per line. Each file is written inside its own try with an empty catch, so a
		/// failure skips only that file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void printVerifiedMarkerDetails()
		{
			if (System.IO.Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook\Markers"))
			{

				#region CSV for Verified marker Details
				try
				{
					System.IO.FileInfo fiVerifiedIndexOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrIndexMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedIndexOffsetList = fiVerifiedIndexOffsetList.CreateText();
					
					writestreamVerifiedIndexOffsetList.WriteLine("offset");
					// Offsets are written in list order, with no sorting or removal of repeats.
					foreach (Int64 indexmarkOffset in m_arrIndexMarkLst)
					{
						writestreamVerifiedIndexOffsetList.WriteLine("{0}", indexmarkOffset);
					}
					
					writestreamVerifiedIndexOffsetList.Close();
					writestreamVerifiedIndexOffsetList = null;
					
					fiVerifiedIndexOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				
				try
				{
					System.IO.FileInfo fiVerifiedDescOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrDescMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedDescOffsetList = fiVerifiedDescOffsetList.CreateText();
					
					writestreamVerifiedDescOffsetList.WriteLine("offset");
					foreach (Int64 descmarkOffset in m_arrDescMarkLst)
					{
						writestreamVerifiedDescOffsetList.WriteLine("{0}", descmarkOffset);
					}
					
					writestreamVerifiedDescOffsetList.Close();
					writestreamVerifiedDescOffsetList = null;
					fiVerifiedDescOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedAMapOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrAMapMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedAMapOffsetList = fiVerifiedAMapOffsetList.CreateText();
					
					writestreamVerifiedAMapOffsetList.WriteLine("offset");
					foreach (Int64 AMapmarkOffset in m_arrAMapMarkLst)
					{
						writestreamVerifiedAMapOffsetList.WriteLine("{0}", AMapmarkOffset);
					}
					
					writestreamVerifiedAMapOffsetList.Close();
					writestreamVerifiedAMapOffsetList = null;
					fiVerifiedAMapOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				
				try
				{
					System.IO.FileInfo fiVerifiedPMapOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrPMapMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedPMapOffsetList = fiVerifiedPMapOffsetList.CreateText();
					
					writestreamVerifiedPMapOffsetList.WriteLine("offset");
					foreach (Int64 PMapmarkOffset in m_arrPMapMarkLst)
					{
						writestreamVerifiedPMapOffsetList.WriteLine("{0}", PMapmarkOffset);
					}
					
					writestreamVerifiedPMapOffsetList.Close();
					writestreamVerifiedPMapOffsetList = null;
					fiVerifiedPMapOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				
				
				
				try
				{
					System.IO.FileInfo fiVerifiedBCTabNormalOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrBCTabNormalMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedBCTabNormalOffsetList = fiVerifiedBCTabNormalOffsetList.CreateText();
					
					writestreamVerifiedBCTabNormalOffsetList.WriteLine("offset");
					foreach (Int64 BCTabNormalmarkOffset in m_arrBCTabNormalMarkLst)
					{
						writestreamVerifiedBCTabNormalOffsetList.WriteLine("{0}", BCTabNormalmarkOffset);
					}
					
					writestreamVerifiedBCTabNormalOffsetList.Close();
					writestreamVerifiedBCTabNormalOffsetList = null;
					
					fiVerifiedBCTabNormalOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				
				try
				{
					System.IO.FileInfo fiVerifiedBCTabCompOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrBCTabCompMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedBCTabCompOffsetList = fiVerifiedBCTabCompOffsetList.CreateText();
					
					writestreamVerifiedBCTabCompOffsetList.WriteLine("offset");
					foreach (Int64 BCTabCompmarkOffset in m_arrBCTabCompMarkLst)
					{
						writestreamVerifiedBCTabCompOffsetList.WriteLine("{0}", BCTabCompmarkOffset);
					}
					
					writestreamVerifiedBCTabCompOffsetList.Close();
					writestreamVerifiedBCTabCompOffsetList = null;
					fiVerifiedBCTabCompOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedBCTabHighOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrBCTabHighMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedBCTabHighOffsetList = fiVerifiedBCTabHighOffsetList.CreateText();
					
					writestreamVerifiedBCTabHighOffsetList.WriteLine("offset");
					foreach (Int64 BCTabHighmarkOffset in m_arrBCTabHighMarkLst)
					{
						writestreamVerifiedBCTabHighOffsetList.WriteLine("{0}", BCTabHighmarkOffset);
					}
					
					writestreamVerifiedBCTabHighOffsetList.Close();
					writestreamVerifiedBCTabHighOffsetList = null;
					fiVerifiedBCTabHighOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedTCTabNormalOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arr7CTabNormalMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedTCTabNormalOffsetList = fiVerifiedTCTabNormalOffsetList.CreateText();
					
					writestreamVerifiedTCTabNormalOffsetList.WriteLine("offset");
					foreach (Int64 TCTabNormalmarkOffset in m_arr7CTabNormalMarkLst)
					{
						writestreamVerifiedTCTabNormalOffsetList.WriteLine("{0}", TCTabNormalmarkOffset);
					}
					
					writestreamVerifiedTCTabNormalOffsetList.Close();
					writestreamVerifiedTCTabNormalOffsetList = null;
					fiVerifiedTCTabNormalOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedTCTabCompOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arr7CTabCompMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedTCTabCompOffsetList = fiVerifiedTCTabCompOffsetList.CreateText();
					
					writestreamVerifiedTCTabCompOffsetList.WriteLine("offset");
					foreach (Int64 TCTabCompmarkOffset in m_arr7CTabCompMarkLst)
					{
						writestreamVerifiedTCTabCompOffsetList.WriteLine("{0}", TCTabCompmarkOffset);
					}
					
					writestreamVerifiedTCTabCompOffsetList.Close();
					writestreamVerifiedTCTabCompOffsetList = null;
					fiVerifiedTCTabCompOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedTCTabHighOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arr7CTabHighMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedTCTabHighOffsetList = fiVerifiedTCTabHighOffsetList.CreateText();
					
					writestreamVerifiedTCTabHighOffsetList.WriteLine("offset");
					foreach (Int64 TCTabHighmarkOffset in m_arr7CTabHighMarkLst)
					{
						writestreamVerifiedTCTabHighOffsetList.WriteLine("{0}", TCTabHighmarkOffset);
					}
					
					writestreamVerifiedTCTabHighOffsetList.Close();
					writestreamVerifiedTCTabHighOffsetList = null;
					fiVerifiedTCTabHighOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				
				try
				{
					System.IO.FileInfo fiVerifiedXBlockOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrXBlockMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedXBlockOffsetList = fiVerifiedXBlockOffsetList.CreateText();
					
					writestreamVerifiedXBlockOffsetList.WriteLine("offset");
					foreach (Int64 XBlockmarkOffset in m_arrXBlockMarkLst)
					{
						writestreamVerifiedXBlockOffsetList.WriteLine("{0}", XBlockmarkOffset);
					}
					
					writestreamVerifiedXBlockOffsetList.Close();
					writestreamVerifiedXBlockOffsetList = null;
					
					fiVerifiedXBlockOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedXXBlockOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrXXBlockMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedXXBlockOffsetList = fiVerifiedXXBlockOffsetList.CreateText();
					
					writestreamVerifiedXXBlockOffsetList.WriteLine("offset");
					foreach (Int64 XXBlockmarkOffset in m_arrXXBlockMarkLst)
					{
						writestreamVerifiedXXBlockOffsetList.WriteLine("{0}", XXBlockmarkOffset);
					}
					
					writestreamVerifiedXXBlockOffsetList.Close();
					writestreamVerifiedXXBlockOffsetList = null;
					
					fiVerifiedXXBlockOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedSLBlockOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrSLBlockMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedSLBlockOffsetList = fiVerifiedSLBlockOffsetList.CreateText();
					
					writestreamVerifiedSLBlockOffsetList.WriteLine("offset");
					foreach (Int64 SLBlockmarkOffset in m_arrSLBlockMarkLst)
					{
						writestreamVerifiedSLBlockOffsetList.WriteLine("{0}", SLBlockmarkOffset);
					}
					
					writestreamVerifiedSLBlockOffsetList.Close();
					writestreamVerifiedSLBlockOffsetList = null;
					
					fiVerifiedSLBlockOffsetList = null;
				}
				catch (Exception)
				{
				}
				
				
				try
				{
					System.IO.FileInfo fiVerifiedSIBlockOffsetList = new System.IO.FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Markers\Verified_m_arrSIBlockMarkLst.csv");
					System.IO.StreamWriter writestreamVerifiedSIBlockOffsetList = fiVerifiedSIBlockOffsetList.CreateText();
					
					writestreamVerifiedSIBlockOffsetList.WriteLine("offset");
					foreach (Int64 SIBlockmarkOffset in m_arrSIBlockMarkLst)
					{
						writestreamVerifiedSIBlockOffsetList.WriteLine("{0}", SIBlockmarkOffset);
					}
					
					writestreamVerifiedSIBlockOffsetList.Close();
					writestreamVerifiedSIBlockOffsetList = null;
					
					fiVerifiedSIBlockOffsetList = null;
				}
				catch (Exception)
				{
				}
				#endregion CSV for Verified marker Details
			}
		}
	}
}
