/*
 * Generic delegate that writes a value of type T to a JsonWriter.
 */
namespace LitJson
{
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
}
