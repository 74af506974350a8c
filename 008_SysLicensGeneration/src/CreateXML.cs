/*
 * Produces two demo-license artifacts. GenerateXMlData records a start and expiry date on the
 * instance and writes a fixed-shape XML description of a product to <destination>\<product>.xml.
 * GenerateLicense wraps the bytes of an existing file between two blocks cut from one 256-byte
 * random buffer and writes the result to <destination>\<product>.Lic. GenrateRandom,
 * SelectRangeRandomNum and Combine supply that buffer, the header length and the concatenation.
 * The static offset and header length are shared by all instances and overwritten by every
 * GenerateLicense call. Failures are logged through ExceptionLogger and reported by the return
 * value rather than thrown.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace SysLicensGeneration
{
    public class CreateXML
    {
        public string m_strMachineID;
        public string m_strProdctName;
        public string m_strDestPath;
        /// <summary>
        /// Set by GenerateXMlData to the current local time; the XML it writes leaves STARTDATE
        /// empty, so this value exists only on the instance.
        /// </summary>
        public DateTime m_strInstalledDate;
        public DateTime m_strExpiredDate;
        public int m_intDemoLimit;
        public int m_intRemaningExpiryday;

        /// <summary>
        /// Static, so every CreateXML instance shares it; each GenerateLicense call overwrites it
        /// with R[0] % 16 from that call's random buffer, a value from 1 to 15.
        /// </summary>
        public static int f_intPayLoadOffset = 0;
        /// <summary>
        /// Header length N of the latest GenerateLicense call, 20 to 255; the wrapped file's bytes
        /// start at this index of the output.
        /// </summary>
        public static byte f_intRandNum;





        public DateTime StartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strInstalledDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strInstalledDate = value; }
        }

        public DateTime ExpiryDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strExpiredDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strExpiredDate = value; }
        }
        public int RemainingExpiryday
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intRemaningExpiryday; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intRemaningExpiryday=value; }
        }


        /// <summary>
        /// GENERATE XMLDATA METHOD
        /// </summary>
        /// <param name="p_strProductName">PRODUCT NAME</param>
        /// <param name="p_DemoLimit">DEMO PERIOD</param>
        /// <param name="p_strProductVer">VERSION</param>
        /// <param name="p_strDestinationPath">DESTINATION FILE PATH</param>
        /// <returns>XML FILE PATH</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GenerateXMlData(string p_strProductName,
                                        string p_DemoLimit,
                                        string p_strProductVer,
                                        string p_strDestinationPath)
        {
            string l_strResult = null;

            string l_strXmlpath = null;
            string l_strCustomerCode = "DEMO";
            string l_strProduct_Version = p_strProductVer;
            try
            {
                Guid g = Guid.NewGuid();
                StartDate = System.DateTime.Now;
                // The demo period is parsed as whole days, so "30" puts the expiry exactly 30 days
                // after now. Non-numeric text or a value outside the Int16 range throws here, and
                // the method returns null because no path has been assigned yet.
                TimeSpan l_objTimeSpan = new TimeSpan(Convert.ToInt16(p_DemoLimit), 0, 0, 0);
                ExpiryDate = StartDate.Add(l_objTimeSpan);
                // Values are inserted verbatim, so product name and version must not contain XML
                // markup characters for the document to parse.
                String l_strCreateXML =
                    "<DATA>" +
                         "<RESULT>SUCESS</RESULT>"
                        + "<GUID>" + g.ToString() + "</GUID>"
                        + "<PRODUCTNAME>" + p_strProductName + "</PRODUCTNAME>"
                        + "<PRODUCTVERSION>" + l_strProduct_Version + "</PRODUCTVERSION>"
                        + "<STARTDATE></STARTDATE>"
                        + "<ENDDATE></ENDDATE>"
                        + "<MACHINEID></MACHINEID>"
                        + "<DEMOPERIOD>" + p_DemoLimit + "</DEMOPERIOD>"
                        + "<VERSION>" + l_strCustomerCode + "</VERSION>"
                        + "<BUSINESSLICENSE>NO</BUSINESSLICENSE>"
                        + "<UNLIMITEDPERIOD>NO</UNLIMITEDPERIOD>"
                        + "<PAINDINGDAY></PAINDINGDAY>"
                        + "<CHECKDATE></CHECKDATE>"
                    + "</DATA>";



                l_strResult = l_strCreateXML;
                l_strXmlpath = p_strDestinationPath;

                if (!Directory.Exists(l_strXmlpath))
                    Directory.CreateDirectory(l_strXmlpath);


                // The file is named after the product and opened with append set to false, so a
                // second run for the same product replaces the earlier file.
                l_strXmlpath = Path.Combine(l_strXmlpath, p_strProductName + ".xml");
                StreamWriter l_strWriter = new StreamWriter(l_strXmlpath, false);


                l_strWriter.WriteLine(l_strResult);
                l_strWriter.Close();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("CreateXMl", "GenerateXMlData", ex);
            }
            // After an exception this is whatever had been assigned when it occurred: null before
            // the destination was read, otherwise the folder or the full file path.
            return l_strXmlpath;
        }


        /// <summary>
        /// GENERATE CREATEDEMOLICENS METHOD
        /// </summary>
        /// <param name="p_EncreptedFilePath">ENCREPTED XML FILE PATH</param>
        /// <param name="p_strDestLicPath">DESTINATION LIC PATH</param>
        /// <param name="p_ProductName">PRODUCT NAME</param>
        /// <returns>LICENSE FILE PATH ON SUCCESS ELSE NULL</returns>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GenerateLicense(string p_EncreptedFilePath, string p_strDestLicPath, string p_ProductName)
        {
            string l_strResult = null;

            // R: 256 random bytes; GenrateRandom retries until R[0] % 16 is not zero, and every
            // later step draws from this buffer.
            byte[] l_bytRand = GenrateRandom();
            byte[] l_bytPayLoad = null;
            byte[] l_electronic_results = null;

            try
            {
                if (null != l_bytRand)
                {
                    // Worked example: R[0] = 35 gives offset 3. With N = 40 the header is R[0..2],
                    // 40, 0, four length bytes at 5..8, 0 at 9, then R[10..39]. The file starts at
                    // index 40 and R[40..255] follows it, so a 100-byte file yields 356 bytes.
                    f_intPayLoadOffset = (l_bytRand[0] % 16);

                    ExceptionLogger.LogInformation("PayLoad offset::" + f_intPayLoadOffset);

                    f_intRandNum = SelectRangeRandomNum();

                    l_bytPayLoad = new byte[f_intRandNum];

                    int l_intIndex = 0, lint_respand = 0;

                    // Copying R[0] first keeps output byte 0 equal to R[0], so
                    // CustomAttributes.GetXmlData can recompute the offset as byte 0 % 16.
                    while (lint_respand < f_intPayLoadOffset)
                    {

                        l_bytPayLoad[l_intIndex] = l_bytRand[lint_respand];
                        lint_respand++;
                        l_intIndex++;
                    }

                    // N sits at the offset, followed by a zero marker that the reading side checks
                    // before it trusts the length field.
                    l_bytPayLoad[l_intIndex++] = f_intRandNum;
                    l_bytPayLoad[l_intIndex++] = 0;

                    byte[] l_intRandsizearry = new byte[4];
                    int l_filelength;
                    if (File.Exists(p_EncreptedFilePath))
                    {
                        l_electronic_results = File.ReadAllBytes(p_EncreptedFilePath);
                        l_filelength = l_electronic_results.Length;
                        // BitConverter writes in the machine's byte order, the same order
                        // BitConverter.ToInt32 uses when reading it back.
                        l_intRandsizearry = BitConverter.GetBytes(l_filelength);
                    }

                    if (null != l_intRandsizearry)
                    {

                        for (int lint_recordsize = 0; lint_recordsize < l_intRandsizearry.Length; lint_recordsize++)
                        {
                            l_bytPayLoad[l_intIndex++] = l_intRandsizearry[lint_recordsize];
                        }

                        // Second zero marker at offset + 6; the length is only taken when this
                        // byte is zero.
                        l_bytPayLoad[l_intIndex++] = 0;

                        // The remaining header positions reuse R at the same indexes, so the
                        // header equals R everywhere except offset..offset+6.
                        for (int lint_resrnd = l_intIndex; lint_resrnd < f_intRandNum; lint_resrnd++)
                        {
                            l_bytPayLoad[l_intIndex++] = l_bytRand[lint_resrnd];
                        }
                    }

                    // Tail of 256 - N bytes, taken from R[N..255], so the output is 256 bytes plus
                    // the file length.
                    byte[] l_bytEmpty = new byte[256 - (int)f_intRandNum];
                    int l_intTemp = (int)f_intRandNum;
                    for (int i = 0; l_intTemp < 256; l_intTemp++, i++)
                    {
                        try
                        {
                            l_bytEmpty[i] = l_bytRand[l_intTemp];
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogError("CreateXML", "GenerateLicenFile", ex);
                        }
                    }

                    // If the input file did not exist, l_electronic_results is still null, Combine
                    // throws, and the method returns null because the path below is never
                    // assigned.
                    byte[] l_bytResult = Combine(l_bytPayLoad, l_electronic_results, l_bytEmpty);
                    l_strResult = System.IO.Path.Combine(p_strDestLicPath, p_ProductName + ".Lic").Trim();
                    // File.Delete does not throw for an absent file; together with the write, this
                    // replaces an earlier license for the same product.
                    File.Delete(l_strResult);
                    File.WriteAllBytes(l_strResult, l_bytResult);
                }
            }
            catch (Exception ex)
            {

                ExceptionLogger.LogError("CreateXML", "CreateDemoLicens", ex);
            }
            return l_strResult;
        }

        /// <summary>
        /// SELECT RANDOM NUM FROM BYTE ARRAY
        /// </summary>
        /// <param name="p_byteArray">BYTE ARRAY</param>
        /// <param name="p_intPost">POST</param>
        /// <returns>RETURN A RANDOM NUMBER</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte SelectRandomNum(byte[] p_byteArray, int p_intPost)
        {
            byte l_byteRand = 0;
            try
            {
                // A null array or an index outside it is logged, and the default 0 is returned.
                l_byteRand = p_byteArray[p_intPost];
            }
            catch (Exception ex)
            {

                ExceptionLogger.LogError("CreateXML", "SelectRandomNum", ex);
            }

            return l_byteRand;
        }

        /// <summary>
        /// SELECT A RANGE RANDOM NUMBER
        /// </summary>
        /// <returns>RETURN A RANGE RANDOM NUMBER</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte SelectRangeRandomNum()
        {
            int lint_randrsize;
            byte l_bytrandsize = 0;
            Random lob_ran = null;
            try
            {
                lob_ran = new Random();
                // Random.Next excludes its upper bound, so the result is 20 to 255 and fits in a
                // byte.
                lint_randrsize = lob_ran.Next(20, 256);
                if (null != lob_ran)
                {
                    l_bytrandsize = Convert.ToByte(lint_randrsize);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("CreateXML", "SelectRangeRandomNum", ex);
            }
            return l_bytrandsize;
        }

        /// <summary>
        /// FORM A NEW BYTE ARRAY
        /// </summary>
        /// <param name="a1">BYTE ARRAY  RANDOM1</param>
        /// <param name="a2">BYTE ARRAY ENCREPTED DATA</param>
        /// <param name="a3">BYTE ARRAY RANDOM2</param>
        /// <returns>COMBINED FINAL BYTE ARRAY</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] Combine(byte[] a1, byte[] a2, byte[] a3)
        {
            // The lengths are read before the try, so a null part throws NullReferenceException to
            // the caller. The catch only rethrows. The layout is a1, then a2, then a3.
            byte[] l_byt_Result = new byte[a1.Length + a2.Length + a3.Length];           

            try
            {
                System.Array.Copy(a1, 0, l_byt_Result, 0, a1.Length);
                System.Array.Copy(a2, 0, l_byt_Result, a1.Length, a2.Length);
                System.Array.Copy(a3, 0, l_byt_Result, a1.Length + a2.Length, a3.Length);
            }

            catch(Exception)
            {
                throw;
            }
            return l_byt_Result;
        }

        /// <summary>
        /// GENRATE AN ARRAY OF CHAR WITH RANDOM VALUES
        /// </summary>
        /// <returns>BYTE ARRAY WITH RANDOMIZED VALUES</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] GenrateRandom()
        {
            byte[] lby_DataBytes = new byte[256];            
            try
            {
                Random Rndm = new Random();
                Rndm.NextBytes(lby_DataBytes);

                // Offset 0 would leave the copied prefix empty and put N at index 0, so byte 0 %
                // 16 would no longer locate N. Such a buffer is discarded by calling again with a
                // new Random.
                if ((lby_DataBytes[0] % 16) == 0)
                    return GenrateRandom();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("CreateXML", "GenrateRandom", ex);
            }
            return lby_DataBytes;
        }
    }
}
