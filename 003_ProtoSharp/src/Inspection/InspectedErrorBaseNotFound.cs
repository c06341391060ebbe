/*
 * Error for a base message whose metadata id could not be resolved. It keeps that id for
 * reporting.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedErrorBaseNotFound : InspectedError
    {
        private Guid _baseId;

        internal InspectedErrorBaseNotFound(Guid baseId, ProtoDecodedField decodedField)
            : base(decodedField, InspectedErrorType.BaseNotFound)
        {
            _baseId = baseId;
        }

        public Guid BaseId
        {
            get
            {
                return _baseId;
            }
        }
    }
}
