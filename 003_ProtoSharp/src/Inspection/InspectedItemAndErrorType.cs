/*
 * Internal enumerations that label inspected items and the kinds of error met while inspecting.
 */
namespace ProtoSharp.Inspection {
    enum InspectedItemType {
        Message = 0,
        MessageEnd,
        EmptyMessage,
        Base,
        Field,
        Error,
    }

    enum InspectedErrorType {
        UnexpectedBase = 0,
        BaseNotFound,
        UndefinedField,
        FieldNotFound,
        MessageNotFound,
    }
}
