/*
 * Packs a file into a padded .prop that is named after the entry assembly and stored in its
 * folder. GenerateParameterFile draws a 256-byte random buffer R, takes an offset of 1 to 15 from
 * R[0] and a header length N of 20 to 255. It writes a header carrying N and the file length
 * between zero markers, then appends the file bytes and the unused tail of R.
 * CustomAttributes.GetXmlData reads this exact layout back, so the two must change together. The
 * static offset and N belong to this class alone, apart from CreateXML's fields of the same names,
 * and each call overwrites them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace SysLicensGeneration
{
    public class Parameter
    {
        public static int f_intPayLoadOffset = 0;

        public static byte f_intRandNum;
        /// <summary>
        /// GENERATE PARAMETER FILE METHOD
        /// </summary>
        /// <param name="p_EncreptedFilePath">ENCREPTED XML FILE PATH</param>
        /// <returns>GENERATED FILE PATH ON SUCCESS ELSE NULL</returns>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GenerateParameterFile(string p_EncreptedFilePath)
        {
            string l_strResult = null;

            byte[] l_bytPayLoad = null;

            byte[] l_readbytes = null;


            byte[] l_bytRand = GenrateRandom();
            // Output goes to the entry assembly's folder. CodeBase is a URI, but only its file
            // name without extension is used, so Tool.exe gives Tool.prop.
            string l_strApplicationPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string l_strFinalDestionation = System.IO.Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().CodeBase);

            try
            {
                if (null != l_bytRand)
                {
                    Parameter.f_intPayLoadOffset = (l_bytRand[0] % 16);

                    ExceptionLogger.LogInformation("PayLoad offset::" + f_intPayLoadOffset);

                    f_intRandNum = SelectRangeRandomNum();

                    l_bytPayLoad = new byte[f_intRandNum];

                    int l_intIndex = 0, lint_respand = 0;

                    // Copies R[0..offset-1], so output byte 0 equals R[0] and the reading side can
                    // recompute the offset from it.
                    while (lint_respand < Parameter.f_intPayLoadOffset)
                    {

                        l_bytPayLoad[l_intIndex] = l_bytRand[lint_respand];
                        lint_respand++;
                        l_intIndex++;
                    }

                    // From the offset the header holds N, 0, four length bytes and 0. For offset 3
                    // these fill indexes 3..9, and indexes 10..N-1 are refilled from R.
                    l_bytPayLoad[l_intIndex++] = Parameter.f_intRandNum;
                    l_bytPayLoad[l_intIndex++] = 0;

                    byte[] l_intRandsizearry = new byte[4];
                    int l_filelength;
                    if (File.Exists(p_EncreptedFilePath))
                    {
                        l_readbytes = File.ReadAllBytes(p_EncreptedFilePath);
                        l_filelength = l_readbytes.Length;
                        // BitConverter uses the machine's byte order, the same order as
                        // BitConverter.ToInt32 on the reading side.
                        l_intRandsizearry = BitConverter.GetBytes(l_filelength);
                    }

                    if (null != l_intRandsizearry)
                    {

                        for (int lint_recordsize = 0; lint_recordsize < l_intRandsizearry.Length; lint_recordsize++)
                        {
                            l_bytPayLoad[l_intIndex++] = l_intRandsizearry[lint_recordsize];
                        }

                        l_bytPayLoad[l_intIndex++] = 0;

                        for (int lint_resrnd = l_intIndex; lint_resrnd < Parameter.f_intRandNum; lint_resrnd++)
                        {
                            l_bytPayLoad[l_intIndex++] = l_bytRand[lint_resrnd];
                        }
                    }

                    // The tail of R[N..255] brings the output to 256 bytes plus the file length.
                    byte[] l_bytEmpty = new byte[256 - (int)Parameter.f_intRandNum];
                    int l_intTemp = (int)Parameter.f_intRandNum;
                    for (int i = 0; l_intTemp < 256; l_intTemp++, i++)
                    {
                        try
                        {
                            l_bytEmpty[i] = l_bytRand[l_intTemp];
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogError("Parameter", "GenerateLicenFile", ex);
                        }
                    }

                    // A missing input leaves l_readbytes null, so Combine throws and the method
                    // returns null.
                    byte[] l_bytResult = Combine(l_bytPayLoad, l_readbytes, l_bytEmpty);
                    l_strResult = System.IO.Path.Combine(l_strApplicationPath, l_strFinalDestionation + ".prop").Trim();
                    // Any earlier .prop with the same name is replaced.
                    File.Delete(l_strResult);
                    File.WriteAllBytes(l_strResult, l_bytResult);
                }
            }
            catch (Exception ex)
            {

                ExceptionLogger.LogError("Parameter", "CreateDemoLicens", ex);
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
                // A null array or a bad index is logged, and 0 is returned.
                l_byteRand = p_byteArray[p_intPost];
            }
            catch (Exception ex)
            {

                ExceptionLogger.LogError("Parameter", "SelectRandomNum", ex);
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
                // The upper bound is exclusive, giving 20 to 255, which fits a byte.
                lint_randrsize = lob_ran.Next(20, 256);
                if (null != lob_ran)
                {
                    l_bytrandsize = Convert.ToByte(lint_randrsize);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("Parameter", "SelectRangeRandomNum", ex);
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
            byte[] l_bytDataBytes = new byte[256];            
            try
            {
                Random l_byRandom = new Random();
                l_byRandom.NextBytes(l_bytDataBytes);

                // Offset 0 would put N at index 0 and break the byte 0 % 16 lookup, so the buffer
                // is regenerated.
                if ((l_bytDataBytes[0] % 16) == 0)
                    return GenrateRandom();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("Parameter", "GenrateRandom", ex);
            }
            return l_bytDataBytes;
        }

    }
}
