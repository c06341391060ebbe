/*
 * Error for base data that is unexpected in its message. Its kind is UnexpectedBase.
 */
namespace ProtoSharp.Inspection
{
    internal class InspectedErrorUndefinedBase : InspectedError
    {
        internal InspectedErrorUndefinedBase(ProtoDecodedField decodedField)
            : base(decodedField, InspectedErrorType.UnexpectedBase)
        { }
    }
}
