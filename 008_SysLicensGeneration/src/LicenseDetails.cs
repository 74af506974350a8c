/*
 * Reads, refreshes and re-encrypts a product license, and turns its contents into a license
 * status. UpdateLicensFile decrypts the one *.Lic file under the assembly folder and loads the XML
 * that ReadXMLData points to. It copies the DATA elements into the shared objLicenseInfo field,
 * stamps the check, start and end dates and the machine id, then saves, encrypts and regenerates
 * the license. IsFullVersion runs that update first and then ValidateLicenseFile, which matches
 * the license GUID against a job table and compares dates. GetXMLDetails and CreateFullVersion are
 * a separate pair for issuing a new DEMO or FULL license. The getters only read what the last of
 * these calls left in objLicenseInfo.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Reflection;
using System.IO;

namespace SysLicensGeneration
{
    /// <summary>
    /// State is kept across calls: UpdateLicensFile, GetXMLDetails and CreateFullVersion each
    /// replace objLicenseInfo, and the getters, CheckHDNumber and IsFullVersion read it, so their
    /// results depend on which of those ran last on this instance.
    /// </summary>
    public class LicenseDetails
    {
        /// <summary>
        /// Class name passed to ExceptionLogger by several catch blocks; other catch blocks pass
        /// their own literal names instead.
        /// </summary>
        private string m_strClassName = "ValidateLicens";
        /// <summary>
        /// Assigned only in GetXMLDetails. CreateFullVersion calls EncryptXMLFile and
        /// EncryptLicensFile on it, so GetXMLDetails must run first on the same instance; otherwise
        /// the NullReferenceException is logged by CreateFullVersion's catch and it returns false.
        /// </summary>
        private SecurityManager m_objSecurityMgr = null;
        /// <summary>
        /// UpdateLicensFile declares a local of the same name, so only GetXMLDetails assigns this
        /// field.
        /// </summary>
        XMLDetails objXMLDetails = null;
        /// <summary>
        /// Has no initializer; until one of the three methods that create it has run, the getters
        /// throw inside their try blocks, log, and return their defaults (0 or the current time).
        /// </summary>
        private LicenseInfo objLicenseInfo;

        /// <summary>
        /// Encrypt the xml.
        /// </summary>
        public bool UpdateLicensFile(out string p_strMessage)
        {
            // Returns true only when every step succeeds, ending in a non-empty path from
            // EncryptLicensFile. p_strMessage stays null except when the stored check date is not
            // earlier than the current clock; IsFullVersion treats any non-empty message as an
            // invalid license.
            string strLicensFile = null;
            string strDcrptedLicensFilePath = null;
            string strDcrptedXmlFilePath = null;
            string strUpdatedLicenseXMlPath = null;
            string htmlEncryptedLicFilePath = null;
            string strMachineId = null;
            string strProductName = null;
            SecurityManager objSecurityMgr = null;
            XMLDetails objXMLDetails = null;
            bool blnResult = false;
            p_strMessage = null;
            int intRemainingDays = 0;
            // Directory of the executing assembly; used as the root of the license search and as
            // the parent of DecryptTemp.
            strLicensFile = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string strDcrptedTempFolder = strLicensFile + @"\DecryptTemp"; 
            try
            {

                // Clears DecryptTemp first so the run does not start with files left there by an
                // earlier call.
                DeleteDecrptFolder(strDcrptedTempFolder);

                // SearchOption.AllDirectories means a .Lic file in any subfolder is counted too.
                string[] fileArr = System.IO.Directory.GetFiles(strLicensFile, "*.Lic", System.IO.SearchOption.AllDirectories);
                // Work happens only when exactly one license file is found; none or several leave
                // blnResult false with no message, which IsFullVersion maps to
                // UnableToUpdateLicensFile.
                if (1 == fileArr.Length)
               {
                    objLicenseInfo = new LicenseInfo();
                   objSecurityMgr = new SecurityManager();

               
                    for (int i = 0; i < fileArr.Length; i++)
                    {
                        // A null or empty path from DecryptLicensFile skips all further steps, so
                        // the method returns false.
                        strDcrptedLicensFilePath = objSecurityMgr.DecryptLicensFile(fileArr[i].ToString());
                        if (false == string.IsNullOrEmpty(strDcrptedLicensFilePath))
                        {

                            objXMLDetails = new XMLDetails();
                            // ReadXMLData takes no argument; the XML path it returns is what gets
                            // loaded and edited below.
                            strDcrptedXmlFilePath = objXMLDetails.ReadXMLData();
                            if (false == string.IsNullOrEmpty(strDcrptedXmlFilePath))
                            {
                                XmlDocument v_XMLDocTempPath = new XmlDocument();

                                // A load failure is logged and not rethrown; the document then has
                                // no nodes, the null-checked reads below are skipped, and the
                                // first unchecked InnerText access throws into the outer catch,
                                // giving false.
                                try
                                {
                                    v_XMLDocTempPath.Load(strDcrptedXmlFilePath);
                                }
                                catch (Exception v_objEx)
                                {
                                    ExceptionLogger.LogError("ValidateLicen", "UpdateLicenFile", v_objEx);
                                }
                                // GUID, product name and demo period are copied only when their
                                // elements exist; ValidateLicenseFile later uses the GUID as the
                                // job table key.
                                XmlNode oGUID = v_XMLDocTempPath.SelectSingleNode("DATA/GUID");
                                if (null != oGUID)
                                {
                                    objLicenseInfo.LicenseGuid = oGUID.InnerText.ToString();
                                }
                                XmlNode oProductName = v_XMLDocTempPath.SelectSingleNode("DATA/PRODUCTNAME");
                                if (null != oProductName)
                                {
                                    objLicenseInfo.productName = oProductName.InnerText;
                                    // The trimmed name is what GenerateLicense receives;
                                    // objLicenseInfo keeps the untrimmed text.
                                    strProductName = oProductName.InnerText.Trim();
                                }
                                XmlNode oDemoPeriod = v_XMLDocTempPath.SelectSingleNode("DATA/DEMOPERIOD");
                                if (null != oDemoPeriod)
                                {
                                    objLicenseInfo.DemoPeriod = oDemoPeriod.InnerText;
                                }
                                XmlNode oVersion = v_XMLDocTempPath.SelectSingleNode("DATA/VERSION");
                                XmlNode oMachnId = v_XMLDocTempPath.SelectSingleNode("DATA/MACHINEID");
                                XmlNode oStartDate = v_XMLDocTempPath.SelectSingleNode("DATA/STARTDATE");
                                XmlNode oChkDate = v_XMLDocTempPath.SelectSingleNode("DATA/CHECKDATE");
                                // LicenseType is set only from non-empty text; CheckHDNumber skips
                                // the machine comparison when it equals "YES".
                                XmlNode oBusinessLicense = v_XMLDocTempPath.SelectSingleNode("DATA/BUSINESSLICENSE");
                                if (oBusinessLicense != null && false == string.IsNullOrEmpty(oBusinessLicense.InnerText))
                                {
                                    objLicenseInfo.LicenseType = oBusinessLicense.InnerText.ToString();
                                }
                                // CHECKDATE holds the time of the last update. A stored value at
                                // or after the current time, for example one day ahead because the
                                // clock was set back, sets the message. In every branch the node
                                // is then rewritten with the current time.
                                if (false == string.IsNullOrEmpty(oChkDate.InnerText))
                                {
                                    DateTime oDate = Convert.ToDateTime(oChkDate.InnerText);
                                    if (oDate >= DateTime.Now)
                                    {
                                        objLicenseInfo.Version = oVersion.InnerText;
                                        p_strMessage = "Trying to change installed date";
                                        oChkDate.InnerText = DateTime.Now.ToString();
                                    }
                                    else
                                    {
                                        oChkDate.InnerText = DateTime.Now.ToString();
                                    }
                                }
                                else
                                {
                                    oChkDate.InnerText = DateTime.Now.ToString();
                                }

                                // With a STARTDATE present, remaining days are DEMOPERIOD minus
                                // elapsed days, rounded to the nearest whole day by
                                // Convert.ToInt32. Example: period 30, started 10.4 days ago gives
                                // 10 passed and 20 left; a stored PAINDINGDAY of 22 becomes 20,
                                // while a stored 18 stays 18, so the count never rises. An empty
                                // PAINDINGDAY leaves RemainingDays unset here.
                                if (false == string.IsNullOrEmpty(oStartDate.InnerText))
                                {
                                    objLicenseInfo.InstalledDate = Convert.ToDateTime(oStartDate.InnerText);
                                    XmlNode oRemainDays = v_XMLDocTempPath.SelectSingleNode("DATA/PAINDINGDAY");
                                    if (false == string.IsNullOrEmpty(oRemainDays.InnerText))
                                    {
                                        intRemainingDays = Convert.ToInt32(oRemainDays.InnerText);
                                        int intDaysPassed = Convert.ToInt32((System.DateTime.Now - objLicenseInfo.InstalledDate).TotalDays);
                                        int strValue = Convert.ToInt32(objLicenseInfo.DemoPeriod) - intDaysPassed;
                                        if (strValue <= intRemainingDays)
                                        {
                                            oRemainDays.InnerText = strValue.ToString();
                                            objLicenseInfo.RemainingDays = strValue;
                                            intRemainingDays = strValue;

                                        }
                                        else
                                        {
                                            objLicenseInfo.RemainingDays = intRemainingDays;
                                        }

                                    }
                                }
                                else
                                {
                                    // Empty STARTDATE marks a first run: the current time becomes
                                    // the start. If PAINDINGDAY is also empty it becomes
                                    // DEMOPERIOD minus zero elapsed days (two near-identical Now
                                    // values round to 0); otherwise the stored value is used as
                                    // is.
                                    objLicenseInfo.InstalledDate = System.DateTime.Now;
                                    oStartDate.InnerText = System.DateTime.Now.ToString();
                                    XmlNode oRemainDays = v_XMLDocTempPath.SelectSingleNode("DATA/PAINDINGDAY");
                                    if (string.IsNullOrEmpty(oRemainDays.InnerText))
                                    {
                                        int intDaysD = Convert.ToInt32((System.DateTime.Now - objLicenseInfo.InstalledDate).TotalDays);
                                        int strV = Convert.ToInt32(objLicenseInfo.DemoPeriod) - intDaysD;
                                        oRemainDays.InnerText = strV.ToString();
                                        objLicenseInfo.RemainingDays = strV;
                                        intRemainingDays = strV;
                                    }
                                    else
                                    {
                                        objLicenseInfo.RemainingDays = Convert.ToInt32(oRemainDays.InnerText);
                                    }
                                }
                                // An empty ENDDATE is filled with now plus DEMOPERIOD days and
                                // written back, so later runs read a fixed expiry. Convert.ToInt16
                                // limits DEMOPERIOD to the range of a short; larger text throws
                                // into the outer catch.
                                XmlNode oEndDate = v_XMLDocTempPath.SelectSingleNode("DATA/ENDDATE");
                                if (false == string.IsNullOrEmpty(oEndDate.InnerText))
                                {
                                    objLicenseInfo.ExpiryDate = Convert.ToDateTime(oEndDate.InnerText);
                                }
                                else
                                {
                                    TimeSpan time = new TimeSpan(Convert.ToInt16(objLicenseInfo.DemoPeriod), 0, 0, 0);
                                    objLicenseInfo.ExpiryDate = System.DateTime.Now.Add(time);

                                    oEndDate.InnerText = objLicenseInfo.ExpiryDate.ToString();
                                }

                                // An empty MACHINEID is filled with this machine's trimmed
                                // HDDNumber value, which CheckHDNumber later compares against; if
                                // HDDNumber yields null or empty the node stays empty.
                                if (false == string.IsNullOrEmpty(oMachnId.InnerText))
                                {
                                    objLicenseInfo.machineID = oMachnId.InnerText;
                                }
                                else
                                {
                                    strMachineId = HDDNumber();
                                    if (false == string.IsNullOrEmpty(strMachineId))
                                    {
                                        objLicenseInfo.machineID = strMachineId.Trim();
                                        oMachnId.InnerText = objLicenseInfo.machineID;
                                    }
                                }
                                if (false == string.IsNullOrEmpty(oVersion.InnerText))
                                {
                                    objLicenseInfo.Version = oVersion.InnerText;

                                }

                                // Save requires DecryptTemp to exist at this point; the finally
                                // block deletes Updated.xml together with the folder.
                                strUpdatedLicenseXMlPath = System.IO.Path.Combine(strDcrptedTempFolder, "Updated.xml");
                                v_XMLDocTempPath.Save(strUpdatedLicenseXMlPath);
                            }

                            // Encrypt the edited XML, build a license from it into the assembly
                            // folder, then encrypt that license; only a non-empty final path
                            // counts as success.
                            bool blnDataUpdated = objSecurityMgr.EncryptXMLFile(strUpdatedLicenseXMlPath);
                            if (true == blnDataUpdated)
                            {
                                CreateXML objcreateXML = new CreateXML();
                                // Same directory as strLicensFile, so the regenerated license is
                                // written back beside the assembly.
                                string f_strDirPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                                string strXmlFilePath = objcreateXML.GenerateLicense(strUpdatedLicenseXMlPath, f_strDirPath, strProductName);
                                htmlEncryptedLicFilePath = objSecurityMgr.EncryptLicensFile(strXmlFilePath);
                                if (false == string.IsNullOrEmpty(htmlEncryptedLicFilePath))
                                {
                                    blnResult = true;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception v_objEx)
            {
                ExceptionLogger.LogError(this.m_strClassName, "UpdateLicensFile", v_objEx);
            }
            finally
            {
                // Runs on success and failure alike, so the decrypted and updated XML files do not
                // remain on disk.
                DeleteDecrptFolder(strDcrptedTempFolder);
            }
            return blnResult;
        }

        /// <summary>
        /// Delete the decrypted folder path
        /// </summary>
        /// <param name="f_strApplicationPath"></param>
        private static void DeleteDecrptFolder(string f_strApplicationPath)
        {
            // Deletes top-level files one at a time, logging each failure and continuing, then
            // removes the directory. Directory.Delete is non-recursive and throws if a subfolder
            // or undeleted file remains; that is logged too, so callers never see an exception. A
            // missing folder is a no-op.
            try
            {
                if (Directory.Exists(f_strApplicationPath))
                {
                    string[] files = Directory.GetFiles(f_strApplicationPath);

                    for (int i = 0; i < files.Length; i++)
                    {
                        try
                        {
                            File.Delete(files[i]);
                        }
                        catch (Exception objEx)
                        {
                            ExceptionLogger.LogError("LicenseDetails", "DeleteFile", objEx);
                        }
                    }
                    Directory.Delete(f_strApplicationPath);
                }
            }
            catch (Exception objEx)
            {
                ExceptionLogger.LogError("LicenseDetails", "DeleteDecrptFolder", objEx);
            }
        }

        /// <summary>
        /// Return the Xml file path which contains the License information.
        /// </summary>
        /// <returns></returns>
        public string GetXMLDetails(string p_strSourcesLicenseFilePath)
        {
            // First step of issuing a license: decrypts the given file and returns the XML path
            // from ReadXMLData, or null on failure. It also resets objLicenseInfo and stores the
            // SecurityManager that CreateFullVersion reuses.
            string strDcrptedLicensXMlFilePath = null;
            string htmlLicensFilePath = null;
            string f_strApplicationPath = System.IO.Path.GetDirectoryName(p_strSourcesLicenseFilePath);
            string strDcrptedTempFolder =f_strApplicationPath + @"\DecryptTemp";
            
            try
            {
                 // DecryptTemp here is the one beside the source license, not beside the assembly.
                 DeleteDecrptFolder(strDcrptedTempFolder);
                objLicenseInfo = new LicenseInfo();
                m_objSecurityMgr = new SecurityManager();
                htmlLicensFilePath = m_objSecurityMgr.DecryptLicensFile(p_strSourcesLicenseFilePath);
                if (false == string.IsNullOrEmpty(htmlLicensFilePath))
                {
                    objXMLDetails = new XMLDetails();
                    strDcrptedLicensXMlFilePath = objXMLDetails.ReadXMLData();

                }

            }
            catch (Exception excp)
            {

                ExceptionLogger.LogError(m_strClassName, "GetXMLDetails", excp);
            }
            return strDcrptedLicensXMlFilePath;
        }
        public bool CreateFullVersion(bool f_blnExtendedDemo,
                                      bool f_blnUnLimitedPeriodFullVer,
                                      bool f_blnBusinessLicense,
                                      string p_strDcrptedLicensXMlFilePath,
                                      int p_intLicenPeriod, string p_strDestPath,
                                      out string p_ProductName)
        {
            // Rewrites the decrypted XML into a new license and returns true only when
            // EncryptLicensFile gives a non-empty path. A null or empty input path skips
            // everything and returns false.
            string strDcrptedLicensXMlFilePath = null;
            string htmlLicensFilePath = null;
            string strProductName = null;
            bool blnCreationResult = false;
            p_ProductName = null;
            // The finally block removes this folder's files and the folder itself, so the input
            // XML and the Updated.xml written here are gone afterwards. For a null input,
            // GetDirectoryName returns null and the cleanup finds nothing.
            string strDirPath = System.IO.Path.GetDirectoryName(p_strDcrptedLicensXMlFilePath);
            try
            {
                objLicenseInfo = new LicenseInfo();
                if (false == string.IsNullOrEmpty(p_strDcrptedLicensXMlFilePath))
                {

                    XmlDocument v_XMLDocTempPath = new XmlDocument();

                    try
                    {
                        v_XMLDocTempPath.Load(p_strDcrptedLicensXMlFilePath);
                    }
                    catch (Exception v_objEx)
                    {
                        ExceptionLogger.LogError("Licensedetails", "CreateFullVersion", v_objEx);
                    }
                    XmlNode oGUID = v_XMLDocTempPath.SelectSingleNode("DATA/GUID");
                    if (null != oGUID)
                    {
                        // A fresh GUID means ValidateLicenseFile finds no job table row for it and
                        // inserts one, giving each issued license its own entry.
                        Guid guid = System.Guid.NewGuid();
                        oGUID.InnerText = guid.ToString();
                    }
                    XmlNode oProductName = v_XMLDocTempPath.SelectSingleNode("DATA/PRODUCTNAME");
                    if (oProductName != null && false == string.IsNullOrEmpty(oProductName.InnerText))
                    {
                        objLicenseInfo.productName = oProductName.InnerText;
                        strProductName = oProductName.InnerText.Trim();
                        p_ProductName = strProductName;
                    }
                    XmlNode oDemoPeriod = v_XMLDocTempPath.SelectSingleNode("DATA/DEMOPERIOD");
                    if (null != oDemoPeriod)
                    {
                        // DEMOPERIOD and PAINDINGDAY get the same count; for 90, both become "90".
                        // The first UpdateLicensFile sees an empty STARTDATE and a non-empty
                        // PAINDINGDAY, so it starts at 90 remaining days.
                        objLicenseInfo.DemoPeriod = p_intLicenPeriod.ToString();
                        oDemoPeriod.InnerText = p_intLicenPeriod.ToString();
                    }
                    // Clearing STARTDATE and ENDDATE makes the next UpdateLicensFile treat the
                    // license as a first run and stamp both from its own clock.
                    XmlNode oStartDate = v_XMLDocTempPath.SelectSingleNode("DATA/STARTDATE");
                    if (null != oStartDate)
                    {
                        oStartDate.InnerText = string.Empty;
                    }
                    XmlNode oRemainDays = v_XMLDocTempPath.SelectSingleNode("DATA/PAINDINGDAY");
                    if (null != oRemainDays)
                    {
                        oRemainDays.InnerText = p_intLicenPeriod.ToString();
                    }
                    XmlNode oEndDate = v_XMLDocTempPath.SelectSingleNode("DATA/ENDDATE");
                    if (null != oEndDate)
                    {
                        oEndDate.InnerText = string.Empty;
                    }
                    XmlNode oVersion = v_XMLDocTempPath.SelectSingleNode("DATA/VERSION");
                    if (null != oVersion)
                    {
                        // IsFullVersion compares these exact words after ToUpper, so the flag
                        // decides between the demo and full branches there.
                        if (f_blnExtendedDemo)
                        {
                            objLicenseInfo.Version = "DEMO";
                            oVersion.InnerText = "DEMO";
                        }
                        else
                        {
                            objLicenseInfo.Version = "FULL";
                            oVersion.InnerText = "FULL";
                        }
                    }
                    // Both flags only write "YES" when true; a false flag leaves whatever text the
                    // element already had.
                    if (f_blnUnLimitedPeriodFullVer)
                    {
                        XmlNode oPeriod = v_XMLDocTempPath.SelectSingleNode("DATA/UNLIMITEDPERIOD");
                        if (null != oPeriod)
                        {
                            oPeriod.InnerText = "YES";
                        }
                    }
                    if (f_blnBusinessLicense)
                    {
                        XmlNode oBussiLices = v_XMLDocTempPath.SelectSingleNode("DATA/BUSINESSLICENSE");
                        if (null != oBussiLices)
                        {
                            oBussiLices.InnerText = "YES";
                        }
                    }
                    // An empty CHECKDATE lets the first UpdateLicensFile on the new license pass
                    // the clock check.
                    XmlNode oCheckDate = v_XMLDocTempPath.SelectSingleNode("DATA/CHECKDATE");
                    if (null != oCheckDate)
                    {
                        oCheckDate.InnerText = string.Empty;
                    }
                    strDcrptedLicensXMlFilePath = System.IO.Path.Combine(strDirPath, "Updated.xml");
                    if (false == System.IO.Directory.Exists(strDirPath))
                    {
                        System.IO.Directory.CreateDirectory(strDirPath);
                    }
                    v_XMLDocTempPath.Save(strDcrptedLicensXMlFilePath);
                    bool blnDataUpdated = m_objSecurityMgr.EncryptXMLFile(strDcrptedLicensXMlFilePath);
                    if (true == blnDataUpdated)
                    {
                        CreateXML objcreateXML = new CreateXML();
                        // The license goes to p_strDestPath, unlike UpdateLicensFile, which writes
                        // beside the assembly.
                        string strXmlFilePath = objcreateXML.GenerateLicense(strDcrptedLicensXMlFilePath, p_strDestPath, strProductName);
                        htmlLicensFilePath = m_objSecurityMgr.EncryptLicensFile(strXmlFilePath);
                        if (false == string.IsNullOrEmpty(htmlLicensFilePath))
                        {
                            blnCreationResult = true;
                        }
                    }
                }
            }
            catch (Exception v_objEx)
            {
                ExceptionLogger.LogError(this.m_strClassName, "UpdateLicensFile", v_objEx);
            }
            finally
            {
                DeleteDecrptFolder(strDirPath);
            }
            return blnCreationResult;

        }
        /// <summary>
        /// Read HDD Number
        /// </summary>
        /// <returns></returns>
        public string HDDNumber()
        {
            // Returns getSerialNumber's result, or null if it throws; callers trim the value
            // before storing or comparing it.
            string strHDDNumber = null;
            try
            {
                HDDSerialNumber hdd = new HDDSerialNumber();

                strHDDNumber = hdd.getSerialNumber();

            }
            catch (Exception objExcfhd)
            {
                ExceptionLogger.LogError("ValidateLicens", "HDDNumber", objExcfhd);
            }
            return strHDDNumber;
        }
        public int GetRemainingDayForExpiration()
        {
            // A DateTime's ToString is never empty, so both checks pass whenever objLicenseInfo
            // exists. The result is the last computed RemainingDays, with negative values reported
            // as 0; a null objLicenseInfo is logged and also gives 0.
            int intDays = 0;
            try
            {
                    if (string.IsNullOrEmpty(objLicenseInfo.InstalledDate.ToString()) == false)
                    {
                        if (string.IsNullOrEmpty(objLicenseInfo.InstalledDate.ToString()) == false)
                        {
                            if (objLicenseInfo.RemainingDays >= 0)
                            {
                                intDays = objLicenseInfo.RemainingDays;
                            }
                        }

                    }

            }
            catch (Exception objExcRemDay)
            {
                ExceptionLogger.LogError("LicenseDetails", "RemainingDayForExpiration", objExcRemDay);
            }
            return intDays;
        }
        public DateTime GetProductInstalledDate()
        {

            // Defaults to the current time, which is also returned when objLicenseInfo is null and
            // the access is logged.
            DateTime dtInstlDate = System.DateTime.Now;
            try
            {
                    if (string.IsNullOrEmpty(objLicenseInfo.InstalledDate.ToString()) == false)
                    {
                        if (string.IsNullOrEmpty(objLicenseInfo.InstalledDate.ToString()) == false)
                        {
                            dtInstlDate = objLicenseInfo.InstalledDate;
                        }

                    }

            }

            catch (Exception objExcInstlDate)
            {
                ExceptionLogger.LogError("LicenseDetails", "RemainingDayForExpiration", objExcInstlDate);
            }

            return dtInstlDate;
        }
        public LicenseStatus IsFullVersion()
        {
            // UpdateLicensFile must run first so objLicenseInfo holds fresh values before
            // ValidateLicenseFile reads the GUID and dates. Precedence: a message gives
            // InvalidLicense; a failed update gives UnableToUpdateLicensFile; then valid or
            // expired combined with DEMO or FULL. Only a valid FULL license and the last branch
            // check the machine id. A null Version throws at ToUpper, and the catch returns
            // ValidateLicenseFile's status unchanged.
            string strMsg = null;

            bool blnUpdateResult = UpdateLicensFile(out strMsg);
            LicenseStatus enLicenseStatus = ValidateLicenseFile();
            try
            {
                if (false == string.IsNullOrEmpty(strMsg))
                {
                    enLicenseStatus = LicenseStatus.InvalidLicense;
                }
                else if (false == blnUpdateResult && string.IsNullOrEmpty(strMsg))
                {
                    enLicenseStatus = LicenseStatus.UnableToUpdateLicensFile;
                }
                else if (LicenseStatus.ValidLicense == enLicenseStatus && objLicenseInfo.Version.ToUpper() == "DEMO")
                {
                        enLicenseStatus = LicenseStatus.DemoVersion;
                }
                else if (LicenseStatus.ValidLicense == enLicenseStatus && objLicenseInfo.Version.ToUpper() == "FULL")
                {
                    if (CheckHDNumber())
                    {
                        enLicenseStatus = LicenseStatus.FullVersion;
                    }
                    else
                    {
                        enLicenseStatus = LicenseStatus.InvalidLicense;
                    }
                }

                else if (LicenseStatus.LicenseExpired == enLicenseStatus && objLicenseInfo.Version.ToUpper() == "DEMO")
                {
                        enLicenseStatus = LicenseStatus.DemoVersionExpired;

                }
                else if (LicenseStatus.LicenseExpired == enLicenseStatus && objLicenseInfo.Version.ToUpper() == "FULL")
                {
                        enLicenseStatus = LicenseStatus.FullVersionExpired;

                }
                else if (CheckHDNumber()==false)
                {
                    enLicenseStatus = LicenseStatus.InvalidLicense;
                }

            }
            catch (Exception objEx)
            {
                ExceptionLogger.LogError("LicenseDetails", "IsFullVersion", objEx);
            }
            return enLicenseStatus;
        }
        private LicenseStatus ValidateLicenseFile()
        {
            // Starts as ValidLicense. DateTime values can never be null, so only the GUID check
            // can skip the lookup. When rows match, each row's StartDate and EndDate (ItemArray
            // positions 1 and 2) are compared with now and the last row's result wins. With no
            // match, a row holding the license's installed and expiry dates is added and saved,
            // and the status stays ValidLicense.
            LicenseStatus objLicenceStatus = LicenseStatus.ValidLicense;
            string strLicenseId = null;
            DateTime dtInstalledDate = System.DateTime.Now;
            DateTime dtExpireDate = System.DateTime.Now;
            JobTable objJobTbl = new JobTable();
            DataTable objDtTable = null;
            DateTime dtStrtDate = System.DateTime.Now;
            DateTime dtEndDate = System.DateTime.Now;
            try
            {
                if (objLicenseInfo.LicenseGuid != null &&
                        null != objLicenseInfo.InstalledDate && null != objLicenseInfo.ExpiryDate)
                {
                    strLicenseId = objLicenseInfo.LicenseGuid;
                    dtInstalledDate = objLicenseInfo.InstalledDate;
                    dtExpireDate = objLicenseInfo.ExpiryDate;
                    objDtTable = objJobTbl.GetJobDetail();
                    // Single quotes are doubled so the GUID stays inside the string literal of the
                    // DataTable filter expression.
                    DataRow[] arrResults = objDtTable.Select("Id='" + strLicenseId.Replace("'", "''") + "'");
                    if (arrResults.Length > 0)
                    {
                        foreach (DataRow objDtRow in arrResults)
                        {
                            Object[] objData = objDtRow.ItemArray;
                            dtStrtDate = Convert.ToDateTime(objData[1]);
                            dtEndDate = Convert.ToDateTime(objData[2]);
                            objLicenceStatus = ComapareDate(dtStrtDate, dtEndDate, DateTime.Now);
                        }
                    }
                    else
                    {
                        DataRow objRowDt = objDtTable.NewRow();
                        objRowDt["Id"] = strLicenseId;
                        objRowDt["StartDate"] = dtInstalledDate;
                        objRowDt["EndDate"] = dtExpireDate;
                        objDtTable.Rows.Add(objRowDt);
                        objJobTbl.SaveJobDetail(objDtTable);
                    }
                }
            }
            catch (Exception objEx)
            {
                ExceptionLogger.LogError(this.m_strClassName, "ValidateLicenseFile", objEx);
            }
            return objLicenceStatus;
        }
        /// <summary>
        /// Compares now with start and end: strictly between gives ValidLicense, equal to both
        /// gives ValidLicense, after both gives LicenseExpired, before both gives InvalidLicense.
        /// Example: start at day 0, end at day 30, now at day 31 makes both results positive, so
        /// LicenseExpired. Any other mix, such as now exactly at the end, falls through to
        /// ValidLicense without recomputing days.
        /// </summary>
        private LicenseStatus ComapareDate(DateTime P_StartDate, DateTime P_EndDate, DateTime P_CompDate)
        {
            int intStartdate;
            int intEnddate;
            try
            {
                intStartdate = DateTime.Compare(P_CompDate, P_StartDate);
                intEnddate = DateTime.Compare(P_CompDate, P_EndDate);
                if (intStartdate > 0 && intEnddate < 0)
                {
                    CalCulateRemainingDays(P_StartDate);
                    return LicenseStatus.ValidLicense;
                }
                else if (intStartdate == 0 && intEnddate == 0)
                {
                    CalCulateRemainingDays(P_StartDate);
                    return LicenseStatus.ValidLicense;
                }
                else if (intStartdate > 0 && intEnddate > 0)
                {
                    CalCulateRemainingDays(P_StartDate);
                    return LicenseStatus.LicenseExpired;
                }
                else if (intStartdate < 0 && intEnddate < 0)
                {
                    CalCulateRemainingDays(P_StartDate);
                    return LicenseStatus.InvalidLicense;
                }
            }
            catch (Exception objEx)
            {
                ExceptionLogger.LogError(this.m_strClassName, "ComapreDate", objEx);
            }
            return LicenseStatus.ValidLicense;
        }
        private void CalCulateRemainingDays(DateTime P_InstalledDate)
        {
            // Recomputes remaining days as DEMOPERIOD minus rounded days since the given start,
            // but only while the current value is positive; otherwise it pins the value at 0.
            // Example: period 30, started 12 days ago, current 20 gives 18. The result can turn
            // negative, which GetRemainingDayForExpiration reports as 0. Non-numeric DEMOPERIOD is
            // logged and leaves the value unchanged.
            int intStartdate;
            try
            {
                intStartdate = Convert.ToInt32((System.DateTime.Now - P_InstalledDate).TotalDays);
                int strValue = Convert.ToInt32(this.objLicenseInfo.DemoPeriod) - intStartdate;
                if (this.objLicenseInfo.RemainingDays > 0)
                {
                    this.objLicenseInfo.RemainingDays = strValue;
                }
                else
                {
                    this.objLicenseInfo.RemainingDays = 0;
                }
            }
            catch (Exception objEx)
            {
                ExceptionLogger.LogError(this.m_strClassName, "CalCulateRemainingDays", objEx);
            }
        }
        public bool CheckHDNumber()
        {
            // A LicenseType of exactly "YES" (case-sensitive) returns true without reading the
            // disk serial. Otherwise the stored machineID must equal the trimmed current value; a
            // null or empty current value gives false.
            bool isCheckHDNumber = false;
            string strMachineId;
            try
            {
                if (this.objLicenseInfo.LicenseType == "YES")
                {
                    isCheckHDNumber = true;
                    return isCheckHDNumber;
                }
                strMachineId = HDDNumber();
                if (false == string.IsNullOrEmpty(strMachineId))
                {
                    if (objLicenseInfo.machineID == strMachineId.Trim())
                    {
                        isCheckHDNumber = true;
                    }
                }
            }
            catch (Exception objEx)
            {
                ExceptionLogger.LogError("LicenseDetails", "CheckHDNumber", objEx);
            }
            return isCheckHDNumber;
        }
    }
}
