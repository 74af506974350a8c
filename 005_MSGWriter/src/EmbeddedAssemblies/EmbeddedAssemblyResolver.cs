using System;
using System.Collections;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;

namespace EmbeddedAssemblies
{
    /// <summary>
    /// Supplies assemblies stored as manifest resources of this assembly when normal loading fails.
    /// </summary>
    class EmbeddedAssemblyResolver
    {
        #region Constructor

        /// <summary>
        /// Per application domain; only the first EnsureRegistered call subscribes a resolver.
        /// </summary>
        static bool s_isRegistered = false;

        private Hashtable requiredAssemblies;

        /// <summary>
        /// This constructor hooks the resolve handler into the current application domain,
        /// so the embedded/merged assemblies can be resolved when they are requested
        /// </summary>
        public EmbeddedAssemblyResolver()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // AssemblyResolve fires only after normal probing fails. The subscription also keeps
            // this instance alive.
            currentDomain.AssemblyResolve += new
              ResolveEventHandler(solveEmbeddedAssemblies);
        } // ctor



        /// <summary>
        /// This routine creates the resolver once, causing
        /// the embedded assemblies to be resolved from that point on.
        /// </summary>
        internal static void EnsureRegistered()
        {
            if (s_isRegistered == false)
            {
                s_isRegistered = true;
                new EmbeddedAssemblyResolver();
            }
        } // Init



        #endregion

        #region Global Memebers

        /// <summary>
        /// This handle is called only when the common language runtime tries to bind to the assembly and fails.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        ///
        private Assembly solveEmbeddedAssemblies(object sender, ResolveEventArgs args)
        {
            // Cache of loaded assemblies keyed by short name, created on first request.
            if (requiredAssemblies == null)
            {
                requiredAssemblies = new Hashtable();
            }

            // Only a cache miss searches the resources. Names that are not found are not cached,
            // so each later request searches again.
            if (requiredAssemblies[ToShortName(args.Name.Trim())] == null)
            {
                try
                {
                    RSACryptoServiceProvider.UseMachineKeyStore = true;

                    // Get a byte array for the assembly's name.
                    MD5 md5 = new MD5CryptoServiceProvider();
                    // The resource name is a fixed prefix plus the Base64 MD5 of the short name's
                    // UTF-16 bytes. Resources must be embedded under exactly this scheme.
                    byte[] ba = System.Text.Encoding.Unicode.GetBytes(ToShortName(args.Name.Trim()));
                    // Generate a string representing the MD5 hash of the assembly's name.
                    string sName = "b0494a1f-4bd3-" + Convert.ToBase64String(md5.ComputeHash(ba));
                    // Retrieve the manifest resource stream.
                    System.IO.Stream stm = typeof(EmbeddedAssemblyResolver).Assembly.GetManifestResourceStream(sName);
                    if (stm != null)
                    {
                        try
                        {
                            // Load the assembly from the embedded resource.
                            System.IO.BinaryReader br = new System.IO.BinaryReader(stm);
                            br.BaseStream.Position = 0;
                            byte[] ary = new byte[stm.Length];
                            br.Read(ary, 0, ary.Length);
                            br.Close();
                            Assembly bob = Assembly.Load(ary);
                            // Keyed by the loaded assembly's own short name. If it differs from
                            // the requested name, the lookup below misses.
                            requiredAssemblies.Add(ToShortName(bob.FullName.Trim()), bob);
                        }
                        catch
                        {
                        }

                    }
                }
                catch (Exception exc)
                {
                    System.Windows.Forms.MessageBox.Show(exc.ToString());
                }
            }

            string remaining = "";
            string fullname = "";
            Assembly found = null;
            try 
            {
                remaining = args.Name.Trim();
                fullname = ToShortName(remaining);
                // Returning null lets the runtime report the original load failure.
                if (requiredAssemblies[fullname] != null)
                {
                    found = (Assembly)requiredAssemblies[fullname];
                }
            }
            catch
            {
            }
            // Return the loaded assembly.
            return found;
        } // solveEmbeddedAssemblies


        string ToShortName(string name)
        {
            string ret = name.Trim();
            int intPos = ret.IndexOf(',');
            if(intPos >= 0)
            {
                ret = ret.Substring(0,intPos);
            }
            return ret;
        }

        #endregion
    }
}
