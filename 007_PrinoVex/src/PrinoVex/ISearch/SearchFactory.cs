using System;
using System.Reflection;

namespace PrinoVex.ISearch
{
    /// <summary>
    /// Loads a search engine plug-in: the first public class of the dll that derives from ISearch.
    /// </summary>
    public static class SearchFactory
    {
        public static ISearch GetSearcher(string p_strDllPath, string p_strIndexPath)
        {
            Assembly objAssembly = Assembly.LoadFrom(p_strDllPath);
            foreach (Type objType in objAssembly.GetExportedTypes())
            {
                if (!objType.IsAbstract && typeof(ISearch).IsAssignableFrom(objType))
                {
                    ISearch objSearch = (ISearch)Activator.CreateInstance(objType);
                    objSearch.IndexPath = p_strIndexPath;
                    return objSearch;
                }
            }
            throw new Exception("No search engine found in '" + p_strDllPath + "'");
        }
    }
}
