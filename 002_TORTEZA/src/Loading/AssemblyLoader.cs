/*
 * Loads assemblies that the runtime cannot find from manifest resources embedded in this assembly.
 * EnsureHandlerRegistered creates one instance, and its constructor hooks ResolveAssembly to the
 * current AppDomain's AssemblyResolve event. For each request, ResolveAssembly turns the requested
 * simple name into a resource name, loads that resource's bytes as an assembly and caches it by
 * simple name. It then returns the cached assembly, or null.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
namespace Loading
{
	#region Classes
	/// <summary>
	/// Resolves assemblies that are embedded as manifest resources.
	/// </summary>
	internal class AssemblyLoader
	{
		#region Fields
		private Hashtable m_LoadedAssemblies;
		private static bool m_IsRegistered;
		#endregion

		#region Constructors
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public AssemblyLoader()
		{
			System.AppDomain
				currentDomain = System.AppDomain.CurrentDomain;
			currentDomain.AssemblyResolve+=new ResolveEventHandler(ResolveAssembly);
		}
		#endregion

		#region Methods
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal static void EnsureHandlerRegistered()
		{
			// The static flag stops repeated calls from subscribing the handler more than once; it
			// is set before the constructor runs.
			if (!m_IsRegistered)
			{
				m_IsRegistered=true;
				new Loading.AssemblyLoader();
			}
		}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			if (m_LoadedAssemblies==null)m_LoadedAssemblies=new Hashtable();
			if (m_LoadedAssemblies[GetSimpleName(args.Name.Trim())]==null)
			{
				try
				{
					System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = true;
					MD5 md5Hasher = new MD5CryptoServiceProvider();
					byte[] name = Encoding.Unicode.GetBytes(GetSimpleName(args.Name.Trim()));
					// The resource name is a fixed prefix plus the Base64 MD5 of the UTF-16 simple
					// name, so the match is exact and case-sensitive.
					string resName ="b0494a1f-4bd3-"+ Convert.ToBase64String(md5Hasher.ComputeHash(name));
					Stream stream=typeof(AssemblyLoader).Assembly.GetManifestResourceStream(resName);
					if (stream!=null)
					{
						try
						{
							BinaryReader br = new BinaryReader(stream);
							br.BaseStream.Position = 0;
							byte[] assemblyData = new byte[stream.Length];
							br.Read(assemblyData, 0, assemblyData.Length);
							br.Close();
							Assembly asm=Assembly.Load(assemblyData);
							// The key comes from the loaded assembly's own name, so if it differs
							// from the requested simple name, the lookup below misses and null is
							// returned.
							m_LoadedAssemblies.Add(GetSimpleName(asm.FullName.Trim()),asm);
						}
						catch{}
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
			string temp1 ="";
			string temp2 ="";
			Assembly ret = null;
			try
			{
				temp1 = args.Name.Trim();
				temp2 = GetSimpleName(temp1);
				if (m_LoadedAssemblies[temp2]!=null)
				{
					ret =(Assembly)m_LoadedAssemblies[temp2];
				}
			}
			catch{}
			return ret;
		}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private string GetSimpleName(string assemblyName)
		{
			string simpleName = assemblyName.Trim();
			int commaIndex = simpleName.IndexOf(',');
			if (commaIndex >= 0)
			{
				simpleName = simpleName.Substring(0, commaIndex);
			}
			return simpleName;
		}

		#endregion
	}
	#endregion
}
