using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.Proj.SaveFormators
{
    /// <summary>
    /// An object that writes itself into a given SerializationInfo and reads itself back.
    /// </summary>
    public interface ILoadSave
    {
        void GetObjectInfo(SerializationInfo info);
        void SetObjectInfo_Version_1_0(SerializationInfo info);
    }
}
