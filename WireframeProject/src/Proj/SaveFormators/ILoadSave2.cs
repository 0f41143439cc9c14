using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.Proj.SaveFormators
{
    /// <summary>
    /// Like ILoadSave, but the object creates its own SerializationInfo.
    /// </summary>
    public interface ILoadSave2
    {
        SerializationInfo GetObjectInfo();
        void SetObjectInfo_Version_1_0(SerializationInfo info);
    }
}
