/*
 * Holds a member's reflection info, type and field flag, next to untyped export and import
 * delegates.
 */
namespace LitJson
{

    using System.Reflection;

    internal struct PropertyMetadata
    {

        public MemberInfo Info;

        public bool IsField;

        public System.Type Type;

    }

    internal delegate void ExporterFunc(object obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);

}
