using System;
using System.Text;

using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace AssemblyResolving
{
    /// <summary>
    /// This class is for resolving assemblies
    /// </summary>
    class EmbeddedAssemblyResolver
    {
        /// <summary>
        /// The storage object for cached dlls, as an assembly list
        /// </summary>
        private System.Collections.Hashtable Sstorage = null;

        /// <summary>
        /// Implements the singleton pattern
        /// </summary>
        private static bool singletonInit = false;

        /// <summary>
        /// Constructor, hooks the AssemblyResolve event handler
        /// </summary>
        public EmbeddedAssemblyResolver()
        {
            // Assign the handler
            System.AppDomain CDomain = System.AppDomain.CurrentDomain;
            // The handler is called only for assemblies the runtime could not find by its normal
            // lookup.
            CDomain.AssemblyResolve += new System.ResolveEventHandler(MyResolveEventHandler);
        }

        /// <summary>
        /// Initializes the DLL helper singleton, registering the resolution event
        /// </summary>
        internal static void EnsureInitialized()
        {
            // A second call returns here, so the resolve handler is not added to the domain more
            // than once.
            if (singletonInit)
            {
                return;
            }

            singletonInit = true;
            new EmbeddedAssemblyResolver();
        }

        /// <summary>
        /// The handler for the AssemblyResolve event
        /// Caches internally assemblies whose resource names start with b0494a1f-4bd3-
        /// </summary>
        /// <param name="sender">Assembly resolution sender object</param>
        /// <param name="args">Resolution Arguments</param>
        /// <returns>Assemble requested if the name is matched and the assembly was
        /// successfully loaded</returns>
        private System.Reflection.Assembly MyResolveEventHandler
        (object sender, System.ResolveEventArgs args)
        {
            //loading the c# dlls which are not available as reference
            if (Sstorage == null)
            {
                Sstorage = new System.Collections.Hashtable();
            }
            // Cache entries are keyed by the simple name, which is the text before the first
            // comma, so a version or culture difference in the request still finds the same entry.
            if (Sstorage[GetAssemblyName(args.Name.Trim())] == null)
            {
                try
                {
                    System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = true;
                    System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                    byte[] assemblyBytes = System.Text.Encoding.Unicode.GetBytes(GetAssemblyName(args.Name.Trim()));
                    // The resource name is the fixed prefix followed by the Base64 of the MD5 hash
                    // of the simple name's UTF-16 bytes.
                    string str1 = "b0494a1f-4bd3-" + System.Convert.ToBase64String(md5.ComputeHash(assemblyBytes));

                    System.IO.Stream stream1 = typeof(EmbeddedAssemblyResolver).Assembly.GetManifestResourceStream(str1);
                    // No matching resource means nothing is cached, and null is returned so the
                    // runtime carries on with its usual load failure.
                    if (stream1 != null)
                    {
                        try
                        {
                            System.IO.BinaryReader reader1 = new System.IO.BinaryReader(stream1);
                            reader1.BaseStream.Position = 0;
                            byte[] assemblyData = new byte[stream1.Length];
                            reader1.Read(assemblyData, 0, assemblyData.Length);
                            reader1.Close();

                            System.Reflection.Assembly assembly1 = System.Reflection.Assembly.Load(assemblyData);
                            // The key comes from the loaded assembly's own name; if it differs
                            // from the requested name, the lookup below misses and null is
                            // returned.
                            Sstorage.Add(GetAssemblyName(assembly1.FullName.Trim()), assembly1);
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            string finalname = ""; string removekey = "";
            System.Reflection.Assembly reflasmblyobj = null;
            try
            {
                finalname = args.Name.Trim();
                removekey = GetAssemblyName(finalname);
                if (Sstorage[removekey] != null)
                    reflasmblyobj = (System.Reflection.Assembly)Sstorage[removekey];
            }
            catch
            {
            }
            return reflasmblyobj;
        }

        /// <summary>
        /// Returns the assembly name for an assembly
        /// </summary>
        /// <param name="assemblyName">Assembly name argument</param>
        /// <returns>The assembly name for the assembly</returns>
        private string GetAssemblyName(string assemblyName)
        {
            string ret = assemblyName.Trim();
            int idx = ret.IndexOf(',');
            if (idx >= 0)
            {
                ret = ret.Substring(0, idx);
            }

            return ret;
        }
    }
}
