/*
 * Base for inspection errors. It stores the decoded field that caused the error and the error
 * kind, and reports its kind as Error.
 */
namespace ProtoSharp.Inspection
{
    internal class InspectedError : InspectedItem
    {
        private ProtoDecodedField _decodedField;
        private InspectedErrorType _errorType;

        /// <summary>
        /// The decoded field is not checked and may be null; InspectedErrorMessageNotFound passes
        /// null.
        /// </summary>
        protected internal InspectedError(ProtoDecodedField decodedField, InspectedErrorType errorType)
        {
            _decodedField = decodedField;
            _errorType = errorType;
        }

        public override InspectedItemType ItemType
        {
            get { return InspectedItemType.Error; }
        }

        public ProtoDecodedField DecodedField
        {
            get
            {
                return _decodedField;
            }
        }

        /// <summary>
        /// Reads through the decoded field, so it throws NullReferenceException on an error created
        /// without one.
        /// </summary>
        public int Tag
        {
            get
            {
                return _decodedField.Tag;
            }
        }

        public InspectedErrorType ErrorType
        {
            get
            {
                return _errorType;
            }
        }
    }
}
