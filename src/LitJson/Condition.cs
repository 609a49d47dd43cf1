/*
 * Declares an internal five-member enum for array, object, property and value states.
 */
namespace LitJson
{

    internal enum Condition
    {

        InArray,

        InObject,

        NotAProperty,

        Property,

        Value

    }
}
