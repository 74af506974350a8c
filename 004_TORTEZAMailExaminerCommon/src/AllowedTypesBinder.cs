using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Binder for a BinaryFormatter that reads a file the program wrote (review file, saved reader state):
    /// it lets through only the types that file holds and refuses every other type the stream names.
    /// </summary>
    public class AllowedTypesBinder : SerializationBinder
    {
        private List<Type> m_lstAllowedTypes;

        /// <summary>
        /// Takes the types the file holds.
        /// </summary>
        /// <param name="p_arrAllowedTypes">each type written into the file, also those inside its collections</param>
        public AllowedTypesBinder(params Type[] p_arrAllowedTypes)
        {
            m_lstAllowedTypes = new List<Type>(p_arrAllowedTypes);
        }

        /// <summary>
        /// Gives the allowed type of that name and assembly (the assembly by its simple name, as the
        /// formatter loads it); throws a SerializationException for any other type.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            string strAssemblyName = new AssemblyName(assemblyName).Name;
            foreach (Type objType in m_lstAllowedTypes)
            {
                if (objType.FullName == typeName && objType.Assembly.GetName().Name == strAssemblyName)
                {
                    return objType;
                }
            }
            throw new SerializationException("The type " + typeName + " is not expected in this file.");
        }
    }
}
