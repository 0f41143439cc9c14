using System;
using Rennorel.Runtime;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.Proj
{
    /// <summary>
    /// A prototype variable: a name and the value it starts with. Actions refer to it by
    /// UniqueId, so loading restores the saved id.
    /// </summary>
    public class GlobalVariable : IUnique
    {
        Guid uniqueId = Guid.NewGuid();

        public GlobalVariable(string name, string value)
        {
            VariableName = name;
            DefaultValue = value;
        }

        public Guid UniqueId { get { return uniqueId; } }

        public string VariableName { get; private set; }

        public string DefaultValue { get; private set; }

        public void GetObjectInfo(SerializationInfo info)
        {
            info.AddItem("#Uid", UniqueId);
            info.AddItem("Name", VariableName);
            info.AddItem("Value", DefaultValue);
        }

        public void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            uniqueId = (Guid)info.Items["#Uid"];
            VariableName = (string)info.Items["Name"];
            DefaultValue = (string)info.Items["Value"];
        }

        public override string ToString()
        {
            return VariableName;
        }
    }
}
