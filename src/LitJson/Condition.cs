/*
 * Contexts the LitJson code distinguishes, such as inside an array or an object.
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
