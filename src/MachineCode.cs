/*
 * Builds a text fingerprint of the computer. It reads processor, BIOS, disk drive and video
 * controller properties through WMI and joins them into one string. That string is hashed with
 * MD5, and the digest is formatted as "PC." plus uppercase hex in dash-separated groups. Each WMI
 * lookup returns an empty string when it fails, so a missing property just drops out of the input.
 * An exception in GetMachineCodeString itself returns a fixed fallback string instead.
 */
using System;
using System.Management;
using System.Text;
using System.Security.Cryptography;

namespace DazzleUI2.Demo
{
    //获取机器码
    public class MachineCode
    {
        /// <summary>
        /// Created on the first call and reused afterwards; the instance holds no state of its own.
        /// </summary>
        static MachineCode machineCode;
        public static string GetMachineCodeString()
        {
            try
            {
                if (machineCode == null)
                {
                    machineCode = new MachineCode();
                }
                // The order of the parts matters: CPU, BIOS, disk, then video. The same hardware
                // reads give the same hash only if the order stays the same.
                string str = "PC." + machineCode.GetHash(machineCode.GetCpuInfo() + machineCode.getBiosSN() + machineCode.GetHDid() + machineCode.videoId());
                str = str.Replace(" ", "");
                return str;
            }
            catch (Exception)
            {
                return "MachineCode110";
            }
        }
        /// <summary>
        /// Falls back step by step: UniqueId, then ProcessorId, then Name, or Manufacturer when
        /// Name is empty. MaxClockSpeed is appended only when both UniqueId and ProcessorId came
        /// back empty.
        /// </summary>
        public string GetCpuInfo()
        {
            string cpuInfo = identifier("Win32_Processor", "UniqueId");
            if (cpuInfo == "")
            {
                cpuInfo = identifier("Win32_Processor", "ProcessorId");
                if (cpuInfo == "")
                {
                    cpuInfo = identifier("Win32_Processor", "Name");
                    if (cpuInfo == "")
                    {
                        cpuInfo = identifier("Win32_Processor", "Manufacturer");
                    }
                    cpuInfo += identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return cpuInfo;
        }
        public string GetHDid()
        {
            string HDid = identifier("Win32_DiskDrive", "Model")
            + identifier("Win32_DiskDrive", "Manufacturer")
            + identifier("Win32_DiskDrive", "Signature")
            + identifier("Win32_DiskDrive", "TotalHeads");
            return HDid;
        }
        public string getBiosSN()
        {
            string biosInfoStr = identifier("Win32_BIOS", "Manufacturer")
            + identifier("Win32_BIOS", "SMBIOSBIOSVersion")
            + identifier("Win32_BIOS", "IdentificationCode")
            + identifier("Win32_BIOS", "SerialNumber")
            + identifier("Win32_BIOS", "ReleaseDate")
            + identifier("Win32_BIOS", "Version");
            return biosInfoStr;
        }

        public string videoId()
        {
            string btype = identifier("Win32_VideoController", "DriverVersion")
                + identifier("Win32_VideoController", "Name");
            return btype;
        }
        /// <summary>
        /// Returns the given property of the first WMI instance whose value converts to a string,
        /// or "" when there are no instances or the class can't be read.
        /// </summary>
        private string identifier(string wmiClass, string wmiProperty)
        {
            try
            {
                string result = "";
                System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);


                foreach (System.Management.ManagementObject mo in mc.GetInstances())
                {
                    // A null property value makes ToString throw. The inner catch skips that
                    // instance, and the loop tries the next one while result is still empty.
                    if (result == "")
                    {
                        try
                        {
                            result = mo[wmiProperty].ToString();
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return "";
            }
        }
        private string GetHash(string s)
        {

            MD5 sec = new MD5CryptoServiceProvider();
            // ASCII encoding turns any non-ASCII character in the hardware strings into '?' before
            // hashing.
            ASCIIEncoding enc = new ASCIIEncoding();
            byte[] bt = enc.GetBytes(s);
            return GetHexString(sec.ComputeHash(bt));

        }
        /// <summary>
        /// Writes each byte as two uppercase hex digits, high nibble first: 0xAB (171) gives n2 =
        /// 10 → 'A' and n1 = 11 → 'B'.
        /// </summary>
        private static string GetHexString(byte[] bt)
        {
            string s = string.Empty;
            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];
                int n, n1, n2;
                n = (int)b;
                n1 = n & 15;
                n2 = (n >> 4) & 15;
                if (n2 > 9)
                {
                    s += ((char)(n2 - 10 + (int)'A')).ToString();
                }
                else
                {
                    s += n2.ToString();
                }
                if (n1 > 9)
                {
                    s += ((char)(n1 - 10 + (int)'A')).ToString();
                }
                else
                {
                    s += n1.ToString();
                }
                // A dash follows every second byte except the last, so the 16-byte MD5 digest
                // becomes eight groups of four hex characters joined by seven dashes.
                if ((i + 1) != bt.Length && (i + 1) % 2 == 0)
                {
                    s += "-";
                }

            }
            return s;
        }
    }
}
