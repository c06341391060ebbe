/*
 * Error for decoded data whose tag has no field in the metadata. Its kind is UndefinedField.
 */
namespace ProtoSharp.Inspection
{
    internal class InspectedErrorUndefinedField : InspectedError
    {
        internal InspectedErrorUndefinedField(ProtoDecodedField decodedField)
            : base(decodedField, InspectedErrorType.UndefinedField)
        { }
    }
}
