/*
 * Produces a machine identifier string through WMI queries. getSerialNumber reads the SerialNumber
 * of the disk drives, and if it ends up with null or empty it hands over to getNetworkAdapter,
 * which returns the MAC address of the first IP-enabled network adapter. Both methods catch every
 * exception and log it through ExceptionLogger, so failures show up as a null or empty result
 * rather than as an exception.
 */
using System;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;

namespace SysLicensGeneration
{
    public class HDDSerialNumber
    {
        #region getSerialNumber
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string getSerialNumber()
        {
            string strHDSerial = null;
            ManagementObjectSearcher searcher;
            ManagementObject mo;
            try
            {
                searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskDrive");
                // Each drive overwrites strHDSerial, so with several drives the value returned is
                // the last drive's serial. If a drive has no SerialNumber, ToString throws and the
                // catch keeps the value read so far. For example, drive one "A" and drive two null
                // gives "A" with no fallback.
                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    mo = (ManagementObject)wmi_HD;
                    strHDSerial = mo["SerialNumber"].ToString();

                }
                ExceptionLogger.LogInformation("HD Serial Number::" + strHDSerial);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("HDDSerialNumber", "getSerialNumber", ex);
            }

            // The fallback runs only when no serial was read at all, either because no drive was
            // found or because the first drive failed.
            if (string.IsNullOrEmpty(strHDSerial))
            {
                strHDSerial = getNetworkAdapter();
            }
            return strHDSerial;
        }
        #endregion

        #region getNetworkAdapter
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string getNetworkAdapter()
        {
            string strMAccAdr = string.Empty;
            ManagementObjectSearcher searcher;
            ManagementClass objMClass;
            ManagementObjectCollection networkAdapters;
            ManagementObject networkAdapter;

            try
            {
                searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_NetworkAdapterConfiguration");

                objMClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                networkAdapters = searcher.Get();

                // The loop keeps going after a MAC is found so that every adapter object is
                // disposed. Adapters after the first IP-enabled one are skipped by the
                // empty-string test.
                foreach (ManagementObject wmi_HD in networkAdapters)
                {
                    networkAdapter = (ManagementObject)wmi_HD;

                    if (strMAccAdr == string.Empty)	// only return MAC Address from first card
                    {
                        if ((bool)networkAdapter["IPEnabled"])
                            strMAccAdr = networkAdapter["MacAddress"].ToString();
                    }
                    networkAdapter.Dispose();
                }
                ExceptionLogger.LogInformation("MACAddress::" + strMAccAdr);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("HDDSerialNumber", "getNetworkAdapter", ex);
            }
            // This is string.Empty when no adapter is IP-enabled or when the query fails before a
            // match.
            return strMAccAdr;
        }
        #endregion
    }

}
